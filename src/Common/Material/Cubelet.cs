using System;

namespace Common.Material
{
	/// <summary>
	/// An amount of cubelets (crafting material) of one type and tier.
	/// </summary>
	[Serializable]
	public class Cubelet
	{
		public int id;
		public int tier;
		public int amount;

		public Cubelet()
		{
		}

		public Cubelet(int id, int tier, int amount)
		{
			this.id = id;
			this.tier = tier;
			this.amount = amount;
		}
	}
}
