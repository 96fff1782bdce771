using System.Collections.Generic;
using Common.EventManagement;
using Common.ObjectManager;

namespace Common.Item
{
	/// <summary>
	/// A fixed number of item slots (the backpack, the equipment, the stash). A slot holds a stack
	/// of one item id, or one crafted item named by its GUID. Each change is told to the
	/// inventory's Dispatcher as an ItemEvent unless the caller asks for silence.
	/// </summary>
	public class Inventory : ObjectWithDispatcher
	{
		public List<InventorySlot> slots = new List<InventorySlot>();

		private readonly InventoryType type;

		private bool recentLoot;

		public Inventory(InventoryType type, int slotCount)
		{
			this.type = type;
			IncreaseTotalSlots(slotCount);
		}

		public InventoryType InventoryType()
		{
			return type;
		}

		public void IncreaseTotalSlots(int count)
		{
			for (int i = 0; i < count; i++)
			{
				slots.Add(new InventorySlot());
			}
			RaiseEvent(new SlotEvent(SlotEventType.Add, count));
		}

		/// <summary>
		/// The next backpack slots the player may unlock and their price (the player settings'
		/// unlock for the slots held); null for another inventory or when none are left.
		/// </summary>
		public InventorySlotUnlock NextSlotToUnlock()
		{
			InventorySlotUnlock unlock;
			return type == global::Common.Item.InventoryType.BACKPACK && ObjectManagerHub.Instance.Static.PlayerSettings.UnlockedSlots.TryGetValue(slots.Count, out unlock) ? unlock : null;
		}

		/// <summary>
		/// Whether the count of the item fits: onto the slot holding its id, else into an empty
		/// slot (a crafted item always needs an empty one).
		/// </summary>
		public bool CanAddItem(Item item, int count)
		{
			return (!(item is EquipableItem) && IndexOfId(item.dataId) >= 0) || IndexOfEmptySlot() >= 0;
		}

		/// <summary>
		/// The count of this item id over all slots.
		/// </summary>
		public int GetItemCount(int itemId)
		{
			int count = 0;
			foreach (InventorySlot slot in slots)
			{
				if (!slot.IsEmpty() && slot.itemId == itemId)
				{
					count += slot.storedCount;
				}
			}
			return count;
		}

		/// <summary>
		/// The count held of the index-th useable item (a potion) in slot order; 0 when there are
		/// fewer kinds of useable items.
		/// </summary>
		public int UseableItemCount(int index)
		{
			List<int> useableIds = new List<int>();
			foreach (InventorySlot slot in slots)
			{
				if (!slot.IsEmpty() && !useableIds.Contains(slot.itemId) && ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(slot.itemId) is UseableItem)
				{
					useableIds.Add(slot.itemId);
				}
			}
			return index < useableIds.Count ? GetItemCount(useableIds[index]) : 0;
		}

		public bool HasItems(int itemId, int count)
		{
			return GetItemCount(itemId) >= count;
		}

		/// <summary>
		/// A crafted item is looked up by its GUID, any other item by its id.
		/// </summary>
		public bool Contains(Item item, int count)
		{
			EquipableItem equipable = item as EquipableItem;
			if (equipable != null)
			{
				return count <= 1 && IndexOfKey(equipable.GetUID()) >= 0;
			}
			return HasItems(item.dataId, count);
		}

		public int GetOpenSpaces()
		{
			int open = 0;
			foreach (InventorySlot slot in slots)
			{
				if (slot.IsEmpty())
				{
					open++;
				}
			}
			return open;
		}

		public bool hasEnoughInventorySpace()
		{
			return IndexOfEmptySlot() >= 0;
		}

		/// <summary>
		/// Adds to the slot that already holds the id, else to the first empty slot. False (and
		/// ADD_FAILED) when there is no room.
		/// </summary>
		public bool AddByCategoryAndUpdateCount(int itemId, int count, bool silent)
		{
			int index = IndexOfId(itemId);
			if (index >= 0)
			{
				slots[index].storedCount = slots[index].storedCount + count;
				Tell(ITEM_EVENT_TYPE.ADD_TO_EXISTING_SLOT, itemId, index, silent);
				return true;
			}
			index = IndexOfEmptySlot();
			if (index < 0)
			{
				Tell(ITEM_EVENT_TYPE.ADD_FAILED, itemId, -1, silent);
				return false;
			}
			InventorySlot slot = slots[index];
			slot.itemId = itemId;
			slot.itemKey = string.Empty;
			slot.storedCount = count;
			slot.SetItem(null);
			Tell(ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT, itemId, index, silent);
			return true;
		}

		/// <summary>
		/// Takes the count of the id out of the slots that hold it, emptying the slots that run
		/// out. Nothing is taken (false, REMOVE_FAILED) when there is less than the count.
		/// </summary>
		public bool SubstractByCategoryAndFix(int itemId, int count, bool silent)
		{
			if (!HasItems(itemId, count))
			{
				Tell(ITEM_EVENT_TYPE.REMOVE_FAILED, itemId, -1, silent);
				return false;
			}
			for (int i = 0; i < slots.Count && count > 0; i++)
			{
				InventorySlot slot = slots[i];
				if (slot.IsEmpty() || slot.itemId != itemId)
				{
					continue;
				}
				int taken = System.Math.Min(count, (int)slot.storedCount);
				slot.storedCount = slot.storedCount - taken;
				count -= taken;
				if (slot.storedCount <= 0)
				{
					Clear(slot);
					Tell(ITEM_EVENT_TYPE.REMOVE_SLOT, itemId, i, silent);
				}
				else
				{
					Tell(ITEM_EVENT_TYPE.REMOVE, itemId, i, silent);
				}
			}
			return true;
		}

		/// <summary>
		/// Received loot: added like any item, and kept as the inventory's recent loot until the
		/// player has seen it (ClearRecentLoot). Listeners of the add already find it recent.
		/// </summary>
		public bool AddLoot(int itemId, int count)
		{
			bool hadRecentLoot = recentLoot;
			recentLoot = true;
			if (!AddByCategoryAndUpdateCount(itemId, count, false))
			{
				recentLoot = hadRecentLoot;
				return false;
			}
			return true;
		}

		public bool HasRecentLoot()
		{
			return recentLoot;
		}

		public void ClearRecentLoot()
		{
			recentLoot = false;
		}

		/// <summary>
		/// A crafted item takes a slot of its own; other items stack by id.
		/// </summary>
		public bool AddItem(Item item, int count, bool silent)
		{
			EquipableItem equipable = item as EquipableItem;
			if (equipable == null)
			{
				return AddByCategoryAndUpdateCount(item.dataId, count, silent);
			}
			int index = IndexOfEmptySlot();
			if (index < 0)
			{
				Tell(ITEM_EVENT_TYPE.ADD_FAILED, item.dataId, -1, silent);
				return false;
			}
			InventorySlot slot = slots[index];
			slot.itemId = item.dataId;
			slot.itemKey = equipable.GetUID();
			slot.storedCount = 1;
			slot.SetItem(item);
			Tell(ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT, item.dataId, index, silent);
			return true;
		}

		public bool RemoveItem(Item item, int count, bool silent)
		{
			EquipableItem equipable = item as EquipableItem;
			if (equipable == null)
			{
				return SubstractByCategoryAndFix(item.dataId, count, silent);
			}
			int index = IndexOfKey(equipable.GetUID());
			if (index < 0)
			{
				Tell(ITEM_EVENT_TYPE.REMOVE_FAILED, item.dataId, -1, silent);
				return false;
			}
			Clear(slots[index]);
			Tell(ITEM_EVENT_TYPE.REMOVE_SLOT, item.dataId, index, silent);
			return true;
		}

		private int IndexOfId(int itemId)
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (!slots[i].IsEmpty() && slots[i].itemId == itemId && string.IsNullOrEmpty(slots[i].itemKey))
				{
					return i;
				}
			}
			return -1;
		}

		private int IndexOfKey(string key)
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (!slots[i].IsEmpty() && slots[i].itemKey == key)
				{
					return i;
				}
			}
			return -1;
		}

		private int IndexOfEmptySlot()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (slots[i].IsEmpty())
				{
					return i;
				}
			}
			return -1;
		}

		private static void Clear(InventorySlot slot)
		{
			slot.storedCount = 0;
			slot.itemId = -1;
			slot.itemKey = string.Empty;
			slot.SetItem(null);
		}

		private void Tell(ITEM_EVENT_TYPE eventType, int itemId, int index, bool silent)
		{
			if (!silent)
			{
				RaiseEvent(new ItemEvent(eventType, this, itemId, index));
			}
		}
	}
}
