namespace Common.Util
{
	/// <summary>
	/// Field names of a loot drop's data.
	/// </summary>
	public static class DataKeys
	{
		public const string LOOT_CURRENCIES = "currencies";
		public const string LOOT_CUBELETS = "cubelets";
		public const string LOOT_ITEMS = "items";
		public const string LOOT_UNIQUE_ITEMS = "unique_items";
	}
}
