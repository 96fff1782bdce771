using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// An inventory's slot changed: the item id and the slot's index (-1 when nothing changed).
	/// </summary>
	public class ItemEvent : GameEvent
	{
		public readonly ITEM_EVENT_TYPE type;
		public readonly Inventory inventory;
		public readonly int itemId;
		public readonly int index;

		public ItemEvent(ITEM_EVENT_TYPE type, Inventory inventory, int itemId, int index)
		{
			this.type = type;
			this.inventory = inventory;
			this.itemId = itemId;
			this.index = index;
		}
	}
}
