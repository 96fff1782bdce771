using System;
using Common.Item;

namespace Common.Material
{
	/// <summary>
	/// An amount of one currency (gold, souls...).
	/// </summary>
	[Serializable]
	public class Currency
	{
		public CURRENCY_IDs id;
		public int amount;

		public Currency()
		{
		}

		public Currency(CURRENCY_IDs id, int amount)
		{
			this.id = id;
			this.amount = amount;
		}
	}
}
