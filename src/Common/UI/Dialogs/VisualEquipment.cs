/*
 * Drives the equipment screen: slot widgets for equipped items, a left or right scroll view
 * listing inventory items that fit the selected slot, and equip/unequip buttons. Listeners added
 * in OnEnable and removed in OnDisable drive the refreshes: equip events redraw slots and play a
 * sound, a hero change rebuilds everything, item events rebuild the slot lists, and UI selection
 * picks a slot or an inventory item. UpdateBuckets sorts inventory items into per-slot lists and
 * flags slots whose list grew; a flag stays until its slot is selected.
 */
using System.Collections.Generic;
using Common.EventManagement;
using Common.Util;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Game.Audio;
using UnityEngine;
using Common.UI.NGUI;
using Common.UI.Manager;

namespace Common.UI.Dialogs {
public partial class VisualEquipment : ViewModel {

  public List<ItemReference> itemReferences;
  public List<UIButton> equipButtons;
  public List<UILabel> slotLabels;
  public List<ItemCounter> itemCounters;

  /// <summary>
  /// Only replaced when a slot widget is selected, so it still names the target slot after an
  /// inventory item is picked.
  /// </summary>
  ItemReceiver     selectedItemReceiver;
  GameInventoryItem selectedItem;
  /// <summary>
  /// Filled on first ResetToggles from the item references' toggles.
  /// </summary>
  UIAdvancedToggle[] itemToggles;

  public ItemScrollView leftItemScrollView;
  public ItemScrollView rightItemScrollView;

  Hero.Hero hero;

  Dictionary<ITEM_SLOT, ItemReference> itemSlotLookup = new Dictionary<ITEM_SLOT, ItemReference>();
  Dictionary<ITEM_SLOT, ItemCounter> itemCounterLookup = new Dictionary<ITEM_SLOT, ItemCounter>();
  Dictionary<ITEM_SLOT, InfoBadge> newEquipBadgeLookup = new Dictionary<ITEM_SLOT, InfoBadge> ();

  Dictionary<string, List<ITEM_SLOT>> slotBuckets = new Dictionary<string, List<ITEM_SLOT>>();
  Dictionary<string, InventorySlot> inventorySlotLookup = new Dictionary<string, InventorySlot>();
  /// <summary>
  /// For each slot widget, the inventory slots holding items that may go there.
  /// </summary>
  Dictionary<ITEM_SLOT, List<InventorySlot>> inventoryBuckets = new Dictionary<ITEM_SLOT, List<InventorySlot>>();
  HashSet<ITEM_SLOT> newEquipmentLookup = new HashSet<ITEM_SLOT>();

  public override void InitViewModel() {
    hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
    foreach(var btn in equipButtons) {
      EventDelegate.Add(btn.onClick, EquipItem);
    }

    // Indices start at 1. UpdateItemScrollViews compares them with half the reference count to
    // pick a side.
    int i = 1;
    foreach(var itemReference in itemReferences) {
      itemReference.UpdateItem();
      var itemReceiver = itemReference.GetComponent<ItemReceiver>();

      itemReceiver.index = i;
      // A second reference with the same slot replaces the first.
      itemSlotLookup[itemReceiver.slot] = itemReference;
      var infBadge = itemReference.GetComponentInChildren<InfoBadge>();
      if(infBadge != null) {
        newEquipBadgeLookup[itemReceiver.slot] = infBadge;
      }

      ++i;
    }

    foreach(var itemCounter in itemCounters) {
      itemCounterLookup[itemCounter.slot] = itemCounter;
    }

    // Both read itemSlotLookup, which must be filled first; UpdateBuckets only creates lists for
    // its keys.
    UpdateItemReferences();
    UpdateBuckets();
  }

  void ResetScrollViews() {
    GameObjectUtil.SetActive(false, leftItemScrollView.gameObject, rightItemScrollView.gameObject);

    foreach (var counter in itemCounters) {
      counter.gameObject.SetActive(true);
    }
  }

  List<ITEM_SLOT> GetPossibleSlots(EquipableItem item) {
    var list = new List<ITEM_SLOT>();
    // Every item gets its first slot for its type; dual-wieldable items also get the second, so
    // they appear in two lists.
    list.Add(HeroEquipper.GetSlotForItemType(item.ItemEquipType(), 0));

    if(HeroEquipper.IsDualWieldable(item)) {
      list.Add(HeroEquipper.GetSlotForItemType(item.ItemEquipType(), 1));
    }
    return list;
  }

  void UpdateItemReferences() {
    var heroManager = ObjectManagerHub.Instance.HeroManager;
    var hero = heroManager.GetActiveHero();
    var items = hero.GetEquippedItems();
    int i = 0;
    foreach(var item in items) {
      // The position in the equipped list is taken as the slot value, so the list order must match
      // ITEM_SLOT; positions without a widget are skipped.
      ITEM_SLOT slot = (ITEM_SLOT)i;
      if(itemSlotLookup.ContainsKey(slot)) {
        var itemReference = itemSlotLookup[slot];
        itemReference.SetItem(items[i]);
      }

      ++i;
    }
  }

  void OnHeroEquipEvent(HeroEvent e) {
    if(e.EventType == HERO_EVENT_TYPE.EQUIP || e.EventType == HERO_EVENT_TYPE.UNEQUIP) {
      UpdateItemReferences();

      var sound = SoundEffectType.UIEquipItem;
      if(e.EventType != HERO_EVENT_TYPE.EQUIP) {
        sound = SoundEffectType.UIUnequipItem;
      }
      var source = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(sound, this.transform.position, 
        SoundChannelType.UI);
    }
  }

  void OnHeroChanged(HeroChangedEvent e) {
    // Same hero ID means nothing to rebuild. Buckets are rebuilt before the scroll views, which
    // read them.
    if(e.hero.GetID() != hero.GetID()) {
      hero = e.hero;

      UpdateBuckets();
      UpdateItemReferences();
      UpdateItemScrollViews();
    }
  }

  void OnSelectedUI(SelectedUIEvent e) {
    var receiver = e.SelectedGameObject.GetComponent<ItemReceiver>();
    // Null when the selection is not an inventory item, which switches the button text to unequip.
    selectedItem = e.SelectedGameObject.GetComponent<GameInventoryItem>();

    // Check if the selection is a valid thing to change
    if(receiver != null)  {
      selectedItemReceiver = receiver;

      UpdateItemScrollViews();
      UpdateNewEquipmentBadges();
    }

    UpdateEquipButtonState();
  }

  void UpdateEquipButtonState() {
    var msgStr = "";
    if(selectedItem != null) {
      // Msg : Equip
      msgStr = LocaUtil.GetText(AlchemyConstants.EQUIP_STR_LOCID);
    } else {
      // Msg : Unequip 
      msgStr = LocaUtil.GetText(AlchemyConstants.UNEQUIP_STR_LOCID);
    }

    foreach(var btn in equipButtons) {
      if(btn.gameObject.activeInHierarchy) {
        btn.GetComponentInChildren<UILabel>().text = msgStr;

        var btnState = UIButtonColor.State.Disabled;
        // Enabled when the chosen inventory item is not empty, or when the selected slot currently
        // holds an item.
        if((selectedItem != null && !selectedItem.IsEmpty()) || ((selectedItemReceiver != null) && 
          (itemSlotLookup[selectedItemReceiver.slot].GetItem() != null))) {
          btnState = UIButtonColor.State.Normal;
        }

        UIUtil.SetButtonState(btn, btnState);

      }
    }
  }

  void OnItem(ItemEvent e) {
    UpdateBuckets();
    UpdateItemScrollViews();
  } 

  void UpdateItemScrollViews() {
    if(selectedItemReceiver != null) {
      // Example: with 10 references, indices 1 to 5 (<= 5.0) open the left list and 6 to 10 the
      // right one.
      var showLeft = selectedItemReceiver.index <= (itemReferences.Count / 2.0f);
      leftItemScrollView.gameObject.SetActive(showLeft);
      rightItemScrollView.gameObject.SetActive(!showLeft);

      var itemScrollView = leftItemScrollView.gameObject.activeSelf ? 
        leftItemScrollView : rightItemScrollView;

      // The bucket exists because UpdateBuckets creates one for every key of itemSlotLookup.
      itemScrollView.Set(inventoryBuckets[selectedItemReceiver.slot],
        ObjectManagerHub.Instance.InventoryManager.GetInventory(), null);

      // Counters on the side away from the list stay visible. With 4 counters and the left list
      // shown, indices 2 and 3 are on.
      var halfCnt = (float)itemCounters.Count / 2.0f;
      for (int i = 0; i < itemCounters.Count; ++i) {
        itemCounters[i].gameObject.SetActive((!showLeft && (i < halfCnt)) || 
          (showLeft && (i >= halfCnt)));
      }

      var slotName = EquipmentUITools.GetLocalizedSlotType(selectedItemReceiver.slot);
      foreach(var slotLabel in slotLabels) {
        slotLabel.text = slotName;
      }

      UpdateEquipButtonState();
    }
  }

  void EquipItem() {
    // One item of the bottom grid is selected, so we are trying to equip it : Equip Message
    if(selectedItem != null) {
      // Equips into the last selected slot, or with NONE when no slot was selected.
      selectedItem.UseItem(selectedItemReceiver != null ? selectedItemReceiver.slot : 
        ITEM_SLOT.NONE);
      return;
    }

    // One item of the center grid is selected, so we are trying unequip it : Unequip Message
    if(selectedItemReceiver != null) {
      // Reached only with no inventory item selected; the slot's item is moved back to the
      // inventory.
      if(itemSlotLookup[selectedItemReceiver.slot].GetItem() != null) {
        itemSlotLookup[selectedItemReceiver.slot].GetItem().Unequip(ObjectManagerHub.Instance.InventoryManager.GetInventory());
      }
    }
  }

  void ResetToggles() {
    if(itemToggles == null) {
      itemToggles = new UIAdvancedToggle[itemReferences.Count];
      var i = 0;

      foreach(var itemReference in itemReferences) {
        var toggle = itemReference.GetComponent<UIAdvancedToggle>();
        itemToggles[i] = toggle;
        ++i;
      }
    }

    foreach(var toggle in itemToggles) {
      // Toggles are normally not allowed to be off, so this is lifted briefly to clear each one
      // and then restored.
      toggle.optionCanBeNone = true;
      toggle.value = false;
      toggle.optionCanBeNone = false;
    }
  }

  void OnDisable() {
    Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
    Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
    Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUI);
    ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.RemoveListener<ItemEvent>(OnItem);
  }

  void OnEnable() {
    hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();

    Events.Instance.AddListener<HeroEvent>(OnHeroEquipEvent);
    Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
    ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent>(OnItem);
    Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUI);

    // Each enable starts with no selection, fresh lists, cleared toggles and both scroll views
    // hidden.
    ResetView();
  }

  /// <summary>
  /// Sorts the backpack's items that the hero can wear into the slots each may go to; a slot
  /// whose list grew is marked as having new equipment.
  /// </summary>
  void UpdateBuckets() {
    // A copy of the old map keeps the old lists, because new lists are created below, so counts
    // can be compared afterwards.
    var previous = new Dictionary<ITEM_SLOT, List<InventorySlot>>(inventoryBuckets);
    inventoryBuckets.Clear();
    foreach(var slot in itemSlotLookup.Keys) {
      inventoryBuckets[slot] = new List<InventorySlot>();
    }
    foreach(var inventorySlot in ObjectManagerHub.Instance.InventoryManager.GetInventory().slots) {
      var item = inventorySlot.IsEmpty() ? null : inventorySlot.GetItem() as EquipableItem;
      // Empty slots, items that cannot be equipped, and items the hero's class cannot use are
      // skipped.
      if(item == null || !HeroEquipper.IsUsableByClass(hero.GetClass(), item)) {
        continue;
      }
      foreach(var slot in GetPossibleSlots(item)) {
        if(inventoryBuckets.ContainsKey(slot)) {
          inventoryBuckets[slot].Add(inventorySlot);
        }
      }
    }
    foreach(var bucket in inventoryBuckets) {
      // Only growth flags a slot. The first build after an empty map flags nothing, and a shrink
      // leaves an old flag in place.
      if(previous.ContainsKey(bucket.Key) && bucket.Value.Count > previous[bucket.Key].Count) {
        newEquipmentLookup.Add(bucket.Key);
      }
    }
  }

  /// <summary>
  /// A slot's badge tells of new equipment for it until the slot is selected.
  /// </summary>
  void UpdateNewEquipmentBadges() {
    if(selectedItemReceiver != null) {
      // Selecting a slot clears its own flag before every badge is redrawn.
      newEquipmentLookup.Remove(selectedItemReceiver.slot);
    }
    foreach(var badge in newEquipBadgeLookup) {
      badge.Value.SetState(newEquipmentLookup.Contains(badge.Key) ? InfoBadge.State.Attention : InfoBadge.State.None);
    }
  }

  void ResetView() {
    // Both selections are cleared first, so the refreshes below work as if nothing were selected.
    selectedItemReceiver = null;
    selectedItem = null;

    UpdateBuckets();
    ResetToggles();
    ResetScrollViews();
    UpdateItemReferences();
  }
}
}
