/*
 * Drives the floating copy of an item while the player drags it between inventories and equipment
 * slots. Initialize starts the drag and records the source: an inventory, or none when the item
 * comes from an equipment slot. On release, FindSurfaceBehaviours reads which drop components the
 * target carries, SelectDropMode turns them into one DropMode, and a matching helper equips,
 * unequips or moves one unit. A static field tracks the current draggable so CancelDrag can abort
 * it when the active hero changes mid-drag.
 */
using System;
using System.Collections.Generic;

using Common;
using Common.EventManagement;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.Util;
using UnityEngine;
using Logger = Common.Util.Logger;

public class DraggableItem : UIDragDropItem
{   
    /// <summary>
    /// Set in Initialize, cleared in OnDragDropEnd and read by the static CancelDrag.
    /// </summary>
    private static DraggableItem _activeDraggable;

    #region External components
    private Item _item;
    /// <summary>
    /// The inventory the item was dragged from. Null means the item came from an equipment slot,
    /// and SelectDropMode relies on that distinction.
    /// </summary>
    private Inventory _inventory;
   

    /// <summary>
    /// These four fields are refilled by FindSurfaceBehaviours on every drop and are null when the
    /// surface lacks the component.
    /// </summary>
    private ItemReceiver _equipReceiver;
    private GameInventoryItem _gameInventoryItem;
    private InventoryDropArea _inventoryDropArea;
    private EquipmentDropArea _equipmentDropArea;
#endregion
    /// <summary>
    /// Refers to the same object as _item when its type is EQUIPABLE, otherwise null. Every
    /// equip-related drop mode requires it.
    /// </summary>
    EquipableItem _equippableItem;

    public UISprite icon;
    public UISprite uniqueIcon;
    public UILabel label;

    public void Initialize(Item item, Inventory inventory)
    {
        // While a generic popup is open, the drag never starts and no state is changed.
        if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG))
            return;

        _activeDraggable = this;
        this.gameObject.SetActive(true);
        // Places the copy at the point the UI camera last hit and registers it as the current
        // touch's dragged object.
        transform.position = UICamera.lastHit.point;
        UICamera.currentTouch.dragged = this.gameObject;

        _item = item;
        _inventory = inventory;


        if (_item.itemType == ITEM_TYPE.EQUIPABLE)
        {
            _equippableItem = (EquipableItem)_item;
        }
        else
        {
            _equippableItem = null;
        }

        if (item is IRenderableIcon)
        {
            this.uniqueIcon.gameObject.SetActive(true);
            this.icon.gameObject.SetActive(false);
            UISpriteExtension.SetSprite(this.uniqueIcon, (IRenderableIcon)item, true, true);
        }
        else
        {
            this.icon.gameObject.SetActive(true);
            this.uniqueIcon.gameObject.SetActive(false);
            this.icon.spriteName = ItemUtil.GetItemIconPath(_item.idString);
        }

        string itemName = _item.GetName();
        this.label.text = itemName;
        // Marks the drag as running and runs the base setup before signalling the drag start.
        isDragging = true;
        base.Start();
        OnDragDropStart();
        
        // Removing the listener first keeps a draggable that is initialized again from subscribing
        // twice.
        Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
        Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
    }

    private void OnHeroChanged(HeroChangedEvent e)
    {
        // The hero has changed, meaning the refresh-callbacks on this old
        // draggable won't be valid anymore. Don't do any drops on this item.
        CancelDrag();
    }

    //Lists which drop handling method to use
    enum DropMode
    {
        /// <summary>
        /// Returned when no rule matches, in which case the release only hides tooltips.
        /// </summary>
        None,
        InventoryItemToEquipmentSlot,
        EquippedItemToOtherSlot,
        EquippedItemToBackpack,
        MoveFromOneInventoryToAnother,
        MoveFromEquipmentSlotToInventoryDropArea,
        EquipWithoutSpecificSlot,
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        // A release over nothing skips all drop handling but still runs the base release.
        if (surface != null)
        {
            // Must run before SelectDropMode, which reads only the fields filled here.
            FindSurfaceBehaviours(surface);

            //Decides what function to call
            switch (SelectDropMode())
            {
                case DropMode.InventoryItemToEquipmentSlot:
                    InventoryItemToEquipmentSlot();
                    break;
                case DropMode.EquippedItemToOtherSlot:
                    EquippedItemToOtherSlot();
                    break;
                case DropMode.EquippedItemToBackpack:
                    _equippableItem.Unequip(_gameInventoryItem.GetInventory());
                    break;
                case DropMode.MoveFromOneInventoryToAnother:
                    MoveItemFromOneInventoryToAnother();
                    break;
                case DropMode.MoveFromEquipmentSlotToInventoryDropArea:
                    MoveFromEquipmentSlotToInventoryDropArea();
                    break;
                case DropMode.EquipWithoutSpecificSlot:
                    _equippableItem.TryEquip(_inventory);
                    break;
                default:
                    break;
            }

            //Hide tooltips
            SelectedUIEvent.Trigger(EventFlag.None);

        } // end if (surface != null)
        base.OnDragDropRelease(surface);
    }

    private void FindSurfaceBehaviours(GameObject surface)
    {
        _equipReceiver      = surface.GetComponent<ItemReceiver>();
        _gameInventoryItem  = surface.GetComponent<GameInventoryItem>();
        _inventoryDropArea  = surface.GetComponent<InventoryDropArea>();
        _equipmentDropArea  = surface.GetComponent<EquipmentDropArea>();
    }

    //Sorts based on what component the surface has
    private DropMode SelectDropMode()
    {
        // Rules are tried in order and the first match wins. A worn item with no source inventory
        // dropped on an inventory item gives EquippedItemToBackpack. An inventory item dropped on
        // an item in a different inventory gives MoveFromOneInventoryToAnother. Dropped on the
        // same inventory, it falls through to the later checks.
        if (_equipReceiver != null)
        {
            // A non-equipable item over a slot falls through to the later checks.
            if (_equippableItem != null)
            {
                if (_inventory != null)
                {
                    return DropMode.InventoryItemToEquipmentSlot;
                }
                else
                {
                    return DropMode.EquippedItemToOtherSlot;
                }
            }
        }

        if (_gameInventoryItem != null)
        {
            if (_equippableItem != null)
            {
                if (ObjectManagerHub.Instance.HeroManager.GetActiveHero() != null)
                {
                    // Decides whether the item is worn by matching its UID against the active
                    // hero's equipped items, skipping empty slots.
                    if (Array.Exists(ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetEquippedItems(), worn => worn != null && worn.GetUID() == _equippableItem.GetUID()))
                    {
                        return DropMode.EquippedItemToBackpack;
                    }
                }
            }
        }

        if (_item != null)
        {
            if (_gameInventoryItem != null)
            {
                if (_inventory != null && _gameInventoryItem.GetInventory() != _inventory)
                {
                    return DropMode.MoveFromOneInventoryToAnother;
                }
            }
        }

        if (_inventoryDropArea != null)
        {
            if (_item != null)
            {
                // Only applies to items dragged out of an equipment slot, since _inventory must be
                // null.
                if (_inventoryDropArea.GetInventory() != _inventory && _inventory == null && _equippableItem != null)
                {
                    return DropMode.MoveFromEquipmentSlotToInventoryDropArea;
                }
            }
        }

        if (_equipmentDropArea != null)
        {
            if (_equippableItem != null && _inventory != null)
            {
                return DropMode.EquipWithoutSpecificSlot;
            }
        }

        return DropMode.None;
    }

    private void InventoryItemToEquipmentSlot()
    {
        // Valid slots depend on the equip type and on whether the item counts as a weapon. A
        // target slot outside that list only logs a message.
        List<ITEM_SLOT> validSlots = ItemUtil.GetEquipSlots(_equippableItem.ItemEquipType(),
                                                            ItemUtil.IsWeaponItem(_equippableItem));

        if (validSlots.Contains(_equipReceiver.slot))
        {
            ItemUtil.TryEquipItem(_equippableItem, _inventory, _equipReceiver.slot);
        }
        else
        {
            LogNoValidSlot();
        }
    }

    private void EquippedItemToOtherSlot()
    {
        List<ITEM_SLOT> validSlots = ItemUtil.GetEquipSlots(_equippableItem.ItemEquipType(),
                                                            ItemUtil.IsWeaponItem(_equippableItem));

        if (validSlots.Contains(_equipReceiver.slot))
        {
            // The item is first unequipped into the inventory manager's inventory. The equip into
            // the target slot runs only if that call returns true.
            if (_equippableItem.Unequip(ObjectManagerHub.Instance.InventoryManager.GetInventory()))
            {
                _equippableItem.TryEquip(ObjectManagerHub.Instance.InventoryManager.GetInventory(), _equipReceiver.slot);
            }
        }
        else
        {
            LogNoValidSlot();
        }
    }

    private void MoveItemFromOneInventoryToAnother()
    {
        // Moves exactly one unit. The target's capacity is checked first, then the unit is added
        // there before it is removed from the source.
        if (_gameInventoryItem.GetInventory().CanAddItem(_item, 1))
        {
            _gameInventoryItem.GetInventory().AddItem(_item, 1, false);
            _inventory.RemoveItem(_item, 1, false);
        }
        else
        {
            LogStackFull();
        }
    }

    private void MoveFromEquipmentSlotToInventoryDropArea()
    {
        // Checks for room for one unit in the drop area's inventory before unequipping into it.
        if (_inventoryDropArea.GetInventory().CanAddItem(_item, 1))
        {
            _equippableItem.Unequip(_inventoryDropArea.GetInventory());
        }
        else
        {
            LogStackFull();
        }
    }

    private void LogStackFull()
    {
        Logger.Log("heroInventoryIsFull", LoggerCategory.NO_CATEGORY);
    }

    private void LogNoValidSlot()
    {
        Logger.Log("noValidSlot", LoggerCategory.NO_CATEGORY);
    }

    protected override void OnDragDropEnd()
    {
        // Hides the copy until Initialize reactivates it, drops the hero listener and clears the
        // active draggable so CancelDrag has nothing to stop.
        this.gameObject.SetActive(false);
        Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
        _activeDraggable = null;
    }

    public static void CancelDrag()
    {
        if (_activeDraggable != null)
        {
            // Stops the drag with no target surface, so any resulting OnDragDropRelease call skips
            // every drop mode.
            _activeDraggable.StopDragging(null);
        }
    }
}
