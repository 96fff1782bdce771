namespace Common.Dungeon
{
	/// <summary>
	/// Callback to use when loading finishes.
	/// </summary>
	public delegate void LoadFinishedCallback (DungeonVendorSlot[] slots); 

	/// <summary>
	/// A slot of the dungeon vendor: the item it sells, and its price in a currency.
	/// </summary>
	public class DungeonVendorSlot
	{
		public int item_id;
		public int price;
		public Common.Item.CURRENCY_IDs currency = Common.Item.CURRENCY_IDs.SOULS;
	}

	/// <summary>
	/// Members are numbered 0 to 2 by order, so new ones belong at the end.
	/// </summary>
	enum PlayTime
	{
		OpenSession,
		AvrgSessionLength,
		NumSessions
	};

}
