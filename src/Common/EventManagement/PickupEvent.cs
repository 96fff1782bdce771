namespace Common.EventManagement
{
	/// <summary>
	/// The hero picked up loot in play: an amount of an item (itemId), or a unique item
	/// (itemGuid).
	/// </summary>
	public class PickupEvent : GameEvent
	{
		public readonly int itemId = -1;
		public readonly int amount;
		public readonly string itemGuid;

		public PickupEvent(int itemId, int amount)
		{
			this.itemId = itemId;
			this.amount = amount;
		}

		public PickupEvent(string itemGuid)
		{
			this.itemGuid = itemGuid;
			amount = 1;
		}
	}
}
