namespace Common.Material
{
	/// <summary>
	/// One reward of a reward list (a chest's contents): an item, or another reward (currency,
	/// keys...) shown by its icon and name key; with its amount, its chance and its badge.
	/// </summary>
	public class GenericLoot
	{
		public enum BadgeType
		{
			None
		}

		public string id_string;

		public string icon;

		public int amount;

		public float chance = 1f;

		public BadgeType badge;

		private Common.Item.Item item;

		public GenericLoot(Common.Item.Item item, int amount)
		{
			this.item = item;
			this.amount = amount;
		}

		public GenericLoot(string idString, string icon, int amount)
		{
			id_string = idString;
			this.icon = icon;
			this.amount = amount;
		}

		/// <summary>The item rewarded; null for a reward that is no item.</summary>
		public Common.Item.Item GetItem()
		{
			return item;
		}

		public BadgeType GetBadgeType()
		{
			return badge;
		}
	}
}
