using System.Collections.Generic;

namespace Common.Material
{
	/// <summary>
	/// Loot with the way its currencies are added (in full or as a change) and its custom
	/// rewards (dungeon keys...).
	/// </summary>
	public class LootWithConfig : Loot, ILootConfig, ICustomLoot
	{
		private CurrencyAddMode currencyAddMode;

		private readonly List<CustomLoot> customLoots = new List<CustomLoot>();

		public void Set(CurrencyAddMode mode)
		{
			currencyAddMode = mode;
		}

		public CurrencyAddMode GetCurrencyAddMode()
		{
			return currencyAddMode;
		}

		public List<CustomLoot> GetCustomLoots()
		{
			return customLoots;
		}

		/// <summary>
		/// Adds the weighted share of the amount (a weight of 1 adds all of it) of the reward
		/// named idString, shown with the icon.
		/// </summary>
		public void AddLoot(string idString, string icon, int amount, float weight = 1f)
		{
			customLoots.Add(new CustomLoot(idString, icon, (int)(amount * weight)));
		}
	}
}
