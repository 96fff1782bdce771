using Common.Hero;
using Common.Info;
using Common.Item;
using Common.UI.Elements;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// One slot of an inventory as a grid shows it: the slot's item icon and count. The item is
	/// used (an equipable one put on the active hero) on a double click, or on a click when
	/// useOnClick is set, while canUse allows it.
	/// </summary>
	public class GameInventoryItem : MonoBehaviour, IInfo
	{
		public ItemIcon itemIcon;

		public UILabel countLabel;

		public bool allItemsDraggable;

		public bool useOnClick;

		public bool canUse = true;

		/// <summary>A double click moves the item to the other inventory of its screen instead.</summary>
		public bool moveOnDoubleClick;

		private InventorySlot slot;

		private Inventory inventory;

		private int row;

		private int col;

		/// <summary>
		/// Shows the slot of the inventory (null for an empty cell).
		/// </summary>
		public void SetData(InventorySlot slot, Inventory inventory)
		{
			this.slot = slot;
			this.inventory = inventory;
			UpdateItem();
		}

		public void UpdateItem()
		{
			Item.Item item = GetItem();
			if (itemIcon != null)
			{
				itemIcon.Set(item);
			}
			if (countLabel != null)
			{
				countLabel.text = GetAmount() > 1 ? TextUtil.FormatCount(GetAmount()) : string.Empty;
			}
		}

		public Item.Item GetItem()
		{
			return IsEmpty() ? null : slot.GetItem();
		}

		public bool IsEmpty()
		{
			return slot == null || slot.IsEmpty();
		}

		/// <summary>
		/// The count of the item in the slot; 0 for an empty slot.
		/// </summary>
		public int GetAmount()
		{
			return IsEmpty() ? 0 : (int)slot.storedCount;
		}

		public Inventory GetInventory()
		{
			return inventory;
		}

		public void SetRow(int row)
		{
			this.row = row;
		}

		public int GetRow()
		{
			return row;
		}

		public void SetCol(int col)
		{
			this.col = col;
		}

		public int GetCol()
		{
			return col;
		}

		/// <summary>
		/// Uses the slot's item: an equipable item is equipped on the active hero, into the slot
		/// given (the one its kind goes to for NONE); another item is used from the inventory.
		/// </summary>
		public bool UseItem(ITEM_SLOT equipSlot = ITEM_SLOT.NONE)
		{
			Item.Item item = GetItem();
			if (item == null)
			{
				return false;
			}
			EquipableItem equipable = item as EquipableItem;
			return equipable != null ? equipable.TryEquip(inventory, equipSlot) : item.TryUse(inventory);
		}

		private void OnClick()
		{
			if (useOnClick && canUse)
			{
				UseItem();
			}
		}

		private void OnDoubleClick()
		{
			if (moveOnDoubleClick)
				SendMessageUpwards("OnMoveButtonClicked", SendMessageOptions.DontRequireReceiver);
			else if (canUse)
			{
				UseItem();
			}
		}

		/// <summary>
		/// Drags the slot's item (when the grid lets its items be dragged) onto an equipment slot,
		/// the hero or another inventory.
		/// </summary>
		private void OnDragStart()
		{
			if (allItemsDraggable && GetItem() != null)
			{
				DraggableItem draggable = DragUtil.CreateDraggableItem(this);
				if (draggable != null)
				{
					draggable.Initialize(GetItem(), inventory);
				}
			}
		}

		public InfoData GetInfoText()
		{
			Item.Item item = GetItem();
			return item != null ? item.GetInfoText() : new InfoData(string.Empty);
		}
	}
}
