using System;
using Common.Item;

namespace Common.Material
{
	/// <summary>
	/// An amount of cubelets (crafting material) of one type and tier.
	/// </summary>
	[Serializable]
	public class Cubelet
	{
		public CUBELET_IDs id;
		public int tier;
		public int amount;

		public Cubelet()
		{
		}

		public Cubelet(CUBELET_IDs id, int tier, int amount)
		{
			this.id = id;
			this.tier = tier;
			this.amount = amount;
		}
	}
}
