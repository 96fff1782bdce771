namespace Common.Item
{
	/// <summary>
	/// Items that stand for no item of the tables.
	/// </summary>
	public static class ItemDb
	{
		/// <summary>
		/// Shown in an empty place (an empty gem socket).
		/// </summary>
		public static readonly Item EmptyItem = new Item(new ItemBlueprint { id = -1, type = ITEM_TYPE.DEFAULT });
	}
}
