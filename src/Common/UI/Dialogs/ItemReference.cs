/*
 * Shows one equipment slot's item: its icon, an empty-slot placeholder, an optional power label
 * and, for two-handed weapons, a mirrored secondary icon. SetItem stores the item and UpdateItem
 * redraws everything from it. Double-click unequips into the inventory, and dragging hands the
 * item to a draggable object while dimming the icon until that drag ends. An ItemUpgraded
 * listener, added in Awake and removed in OnDestroy, swaps in upgraded crafted data. The
 * GameObject must also carry an ItemReceiver, whose slot drives the placeholder sprite and the
 * empty-slot info text.
 */
using UnityEngine;
using Common.Hero;
using Common.Info;
using Common.Item;
using Common.Util;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Elements;

namespace Common.UI.Dialogs {
  /**
   * Item reference that manages a specific item with low-level events such as clicking/dragging.
   */
  public class ItemReference : MonoBehaviour, IInfo {
    private DraggableItem draggableItemObj;
    
    private EquipableItem item;
    
    public UISprite emptyIcon;
    public ItemIcon itemIcon;
    public ItemIcon secondaryItemIcon;
    public GameObject secondaryEmptyGameObject;
    
    public UILabel powerLabel;

    private SelectedUIElement selectedUIElement;

    public bool unequipOnDoubleclick = true;
    
    void Awake()
    {
      // OnDoubleClick reads this without a null check, so double-clicking needs a
      // SelectedUIElement on the same object.
      selectedUIElement = GetComponent<SelectedUIElement>();

      Events.Instance.AddListener<ItemUpgraded>(OnAlchemyUpgrade);

      // Unless SetItem ran earlier, item is still null here, so the slot starts out showing its
      // empty placeholder.
      UpdateItem();
    }
    
    public void SetItem(EquipableItem item) {
      this.item = item;
      UpdateItem();
    }

    public EquipableItem GetItem() {
      return item;
    }
    
    /**
     * Change the sprite to the item stored.
     * Also updates other ui elements for equipment (power numbers).
     */
    public void UpdateItem() {
      itemIcon.Set(item);
      
      emptyIcon.spriteName = EquipmentUITools.GetSlotLabel(gameObject.GetComponent<ItemReceiver>().slot);
      
      emptyIcon.gameObject.SetActive(item == null);

      if (powerLabel != null) {
        // The label stays blank for an empty slot; otherwise it shows the crafted power.
        powerLabel.text = item != null ? TextUtil.FormatFloat(item.GetCraftedData().power, 0, 1, false) : string.Empty;
      }

      if (secondaryItemIcon != null) {
        // The secondary icon mirrors the primary item only for a two-handed weapon; any other case
        // clears it and shows the secondary placeholder.
        if (IsTwoHanded()) {
          secondaryItemIcon.Set(item);
          secondaryEmptyGameObject.gameObject.SetActive(false);
        } else {
          secondaryItemIcon.Set(null);
          secondaryEmptyGameObject.gameObject.SetActive(true);
        }
      }
    }

    private bool IsTwoHanded() {
      // All three checks must pass: an item is set, it has slot affinity, and its weapon type
      // counts as two-handed.
      return item != null && item.ContainsSlotAffinity() && WeaponInfo.IsTwoHanded(item.GetWeaponType());
    }
    
    /**
     * Handle double click events.
     */
    void OnDoubleClick() {
      // Unequipping happens only when the element is highlighted, unequipOnDoubleclick is set and
      // an item is present.
      if (selectedUIElement.IsHighlighted()) {
        if (unequipOnDoubleclick && item != null) {
          bool unequipped = item.Unequip(ObjectManagerHub.Instance.InventoryManager.GetInventory());
        }
      }
    }
    
    /**
     * Start dragging the attached item.
     */
    void OnDragStart() {
      draggableItemObj = DragUtil.CreateDraggableItem(this);

      if (draggableItemObj != null) {
        if (item != null) {
          // The icon stays at half alpha for the whole drag and OnDragEnd restores it; an empty
          // slot gets no subscription, so its alpha is never changed.
          itemIcon.SetAlpha(0.5f);
          
          draggableItemObj.GetComponent<UIEventListener>().onDragEnd += OnDragEnd;
          
          draggableItemObj.Initialize(item, null);
        }
      }
    }
    
    void OnDragEnd() {
    }
    
    /**
     * Resets alpha of icon and stops listening to the dragged prefab.
     * @param go The drag target.
     */
    void OnDragEnd(GameObject go) {
      itemIcon.SetAlpha(1.0f);
      
      if (draggableItemObj != null) {
        // The handler is removed so that later drags of the same item do not stack handlers.
        draggableItemObj.GetComponent<UIEventListener>().onDragEnd -= OnDragEnd;
      }
    }

    public InfoData GetInfoText() {
      if (item == null) {
        // The localization key is "$empty_slot_x" followed by the lowercased slot name.
        return new InfoData(LocaUtil.Localize("$empty_slot_x" + gameObject.GetComponent<ItemReceiver>().slot.ToString().ToLower()));
      } else {
        return GetItem().GetInfoText();
      }
    }

    private void OnAlchemyUpgrade(ItemUpgraded e)
    {
      // Only items with a UID take part, matched against the upgraded item's GUID.
      if (item != null && !string.IsNullOrEmpty(item.GetUID())) {
        if (item.GetUID().Equals(e.alchemyItem.GUID)) {
          // update stats
          item.craftedItemData = e.alchemyItem;
          UpdateItem();
        }
      }
    }

    void OnDestroy()
    {
      Events.Instance.RemoveListener<ItemUpgraded>(OnAlchemyUpgrade);
    }
  }
}
