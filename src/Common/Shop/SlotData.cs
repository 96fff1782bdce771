using System.Collections.Generic;
using Common.Hero;
using Common.Item;
using Common.Material;

namespace Common.Shop
{
	/// <summary>
	/// One offer of a shop: what it shows (item, title, tab, badges), its price in one of the
	/// game's currencies, or the store product (sku) bought with money, and what it grants.
	/// </summary>
	public class SlotData
	{
		public int id;
		public string itemId;
		public string title;
		public int tab;
		public CURRENCY_IDs currency;
		public int cost;
		public int originalCost;
		public int discount;
		public string sku;
		public List<ShopBadge> badgeTags = new List<ShopBadge>();
		public List<HeroData> heroResults = new List<HeroData>();
		public SlotResult result = new SlotResult();
	}

	/// <summary>
	/// What an offer grants: currencies, items and hero costumes.
	/// </summary>
	public class SlotResult
	{
		public List<Currency> currencies = new List<Currency>();
		public List<Material.Item> items = new List<Material.Item>();
		public List<int> costumes = new List<int>();
	}
}
