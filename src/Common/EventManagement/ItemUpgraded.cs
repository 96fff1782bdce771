using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// A crafted item was upgraded (with an orb or a gem): alchemyItem is its new data, under the
	/// same GUID; targetItemId is the item id of what it was upgraded with.
	/// </summary>
	public class ItemUpgraded : GameEvent
	{
		public readonly CraftedItemData alchemyItem;

		public readonly int targetItemId;

		public readonly ItemUpgradedEventType Type;

		public ItemUpgraded(CraftedItemData alchemyItem, int targetItemId, ItemUpgradedEventType type)
		{
			this.alchemyItem = alchemyItem;
			this.targetItemId = targetItemId;
			Type = type;
		}
	}
}
