using System;
using Blueprint.Factory;

namespace Common.Item
{
	/// <summary>
	/// A gem: the attribute it gives the item it is set in. Its id is the gem item's id.
	/// </summary>
	[Serializable]
	public class GemBlueprint : BlueprintBase
	{
		public ItemEffect effect;

		public ItemEffect GetItemEffect()
		{
			return effect;
		}
	}
}
