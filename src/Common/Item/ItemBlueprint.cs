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
		/// <summary>
		/// The gold the game pays for one of the item.
		/// </summary>
		public int sellPrice;
		/// <summary>
		/// Set on cubelet items only: the cubelet's material and tier.
		/// </summary>
		public CubeletItemAttributes cubeletItemAttributes;
		/// <summary>
		/// Set on combinable items only: the item that combineCount of them become when used.
		/// </summary>
		public int combinesInto;
		public int combineCount = 1;
	}

	[Serializable]
	public class CubeletItemAttributes
	{
		public CUBELET_IDs type;
		public int tier;
	}
}
