using System;

namespace Common.Material
{
	/// <summary>
	/// An amount of one item, by its item id, that a creation costs.
	/// </summary>
	[Serializable]
	public class Item
	{
		public int id;
		public int amount;

		public Item()
		{
		}

		public Item(int id, int amount)
		{
			this.id = id;
			this.amount = amount;
		}
	}
}
