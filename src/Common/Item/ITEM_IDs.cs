namespace Common.Item
{
	/// <summary>
	/// Item ids with a meaning of their own: INVALID_ID is the id of no item (an empty slot's).
	/// </summary>
	public static class ITEM_IDs
	{
		public const int INVALID_ID = -1;
	}
}
