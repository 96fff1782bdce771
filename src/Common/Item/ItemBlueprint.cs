using System;
using Blueprint.Factory;

namespace Common.Item
{
	/// <summary>
	/// An item of the game: its kind and quality.
	/// </summary>
	[Serializable]
	public class ItemBlueprint : BlueprintBase
	{
		public ITEM_TYPE type;
		public ITEM_QUALITY quality;
	}
}
