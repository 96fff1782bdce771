/*
 * Shows the inventory in a scroll view through a two-level filter: a category (filter button) and
 * a sub-option within it (detail button), both kept by InventoryFilterHelper. Every filter change
 * fires the helper's Changed callback, which refreshes the slot-unlock widget and the scroll view
 * and clears the selection. While enabled, item events from the inventory's own dispatcher and
 * global selection events keep the view and the model display current. ItemButtonEnabler shows a
 * button only while a selected cell holds an item, and ItemCounter turns on grid children up to a
 * count.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Item;
using Common.Util;
using Common.Hero;
using Common.Dungeon;
using Common.ObjectManager;
using Common.UI;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.EventManagement;

namespace Common.UI.Dialogs {
	public class InventoryFilter : ViewModel
    {
        public ItemScrollView itemScrollView;
        public ModelDisplay itemDisplay;
        public InventorySlotUnlockRef unlocker;

        public UIButton filterButton;
        public UIButton detailButton;

        private InventoryFilterHelper inventoryFilter;

        public override void InitViewModel ()
        {
            inventoryFilter = new InventoryFilterHelper (ObjectManagerHub.Instance.InventoryManager.GetInventory(), filterButton, detailButton);
            // Subscribed after construction, so the Reset inside the helper's constructor finds
            // Changed null and triggers no refresh; the two explicit calls below do the first
            // refresh instead.
            inventoryFilter.Changed += UpdateItemScrollView;

            unlocker.OnDidUnlock += OnDidUnlock;
            UpdateInventoryUnlocker ();
            UpdateItemScrollView ();
        }

        /// <summary>
        /// Calls the bool overload directly, so the unlock widget is not re-evaluated on item
        /// events.
        /// </summary>
        private void OnItem (ItemEvent e) {
            bool resetSelection = true;

            if( e.type == ITEM_EVENT_TYPE.REMOVE) {

                InventorySlot item = ObjectManagerHub.Instance.InventoryManager.GetInventory().slots[e.index];

                // After a removal the selection is kept when the slot object at that index still
                // exists, and reset only when the slot became null.
                resetSelection = item == null;
            }

            UpdateItemScrollView (resetSelection);
        }

        /// <summary>
        /// A selected object without a GameInventoryItem, or an empty cell, clears the model
        /// display.
        /// </summary>
        private void OnSelectedUI (SelectedUIEvent e) {
            if(itemDisplay != null) {
                GameInventoryItem item = e.SelectedGameObject.GetComponent<GameInventoryItem>();
                ModelDisplay display = itemDisplay;
                display.SetItem(item == null || item.IsEmpty() ? null : item.GetItem());
            }
        }

        /// <summary>
        /// Parameterless form used as the Changed callback and after unlocking. It updates the
        /// unlocker first because its visibility depends on the current filter mode.
        /// </summary>
        private void UpdateItemScrollView () {
            UpdateInventoryUnlocker ();
            UpdateItemScrollView (true);
        }

        private void UpdateItemScrollView (bool resetSelection) {

            if(inventoryFilter != null) { 
                itemScrollView.Set( inventoryFilter.GetFilteredSlots (), 
                    ObjectManagerHub.Instance.InventoryManager.GetInventory(), 
                    ObjectManagerHub.Instance.InventoryManager.GetInventory().NextSlotToUnlock ());

                if(unlocker != null) {

                    // Anchors are recalculated only on an active unlocker, after the scroll view
                    // contents have changed.
                    if( unlocker.gameObject.activeSelf)
                        unlocker.GetComponent<UIWidget> ().UpdateAnchors ();
                }
            }

            if (resetSelection) {
                // Broadcasts a selection event with EventFlag.None to every listener, then clears
                // this dialog's display directly.
                SelectedUIEvent.Trigger (EventFlag.None);
                ResetItemDisplay ();
            }
        }

        void OnEnable () {
            // Listeners added here are removed in OnDisable, so they are active only while the
            // dialog is enabled.
            ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent> (OnItem);
            Events.Instance.AddListener<SelectedUIEvent> (OnSelectedUI);
        }
    
        void OnDisable () {
            ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.RemoveListener<ItemEvent> (OnItem);
            Events.Instance.RemoveListener<SelectedUIEvent> (OnSelectedUI);

            // Resetting returns to All mode with option 0, and Changed fires twice (once from
            // AdvanceFilter, once from AdvanceOption), so the scroll view refreshes before the
            // selection is cleared again below.
            if (inventoryFilter != null)
                inventoryFilter.Reset ();

            SelectedUIEvent.Trigger (EventFlag.None);
            ResetItemDisplay ();
        }

        void ResetItemDisplay () {
            if(itemDisplay != null) {
                itemDisplay.Reset ();
                itemDisplay.ClearDisplay ();
            }
        }

        /// <summary>
        /// Requires inventoryFilter to be set, since IsAllFilter is called on it. The unlocker
        /// appears only when a next slot exists and the category is All. Its data is set whenever a
        /// slot exists, even while a filter hides it.
        /// </summary>
        void UpdateInventoryUnlocker () {
            if(unlocker != null) {

                InventorySlotUnlock nextInventorySlot = ObjectManagerHub.Instance.InventoryManager.GetInventory().NextSlotToUnlock ();
                bool canShow = nextInventorySlot != null;

                unlocker.gameObject.SetActive (canShow && inventoryFilter.IsAllFilter());

                if (canShow) {
                    unlocker.SetData (nextInventorySlot);
                }
            }
        }

        /// <summary>
        /// The success flag is ignored. UpdateItemScrollView() also calls UpdateInventoryUnlocker,
        /// so the unlocker is evaluated twice.
        /// </summary>
        void OnDidUnlock (bool success) {
            UpdateInventoryUnlocker ();
            UpdateItemScrollView ();
        }

        public override void Refresh ()
        {
            base.Refresh ();

            if(itemDisplay != null) {
                // Drops the displayed item once the inventory no longer holds at least one of it.
                if (itemDisplay.GetItem() != null && !ObjectManagerHub.Instance.InventoryManager.GetInventory().Contains (itemDisplay.GetItem(), 1)) {
                    itemDisplay.SetItem (null);
                }
            }
        }
    }

    public partial class InventoryFilterHelper {
        /// <summary>
        /// Declaration order is the cycle order of the filter button, and the lower-cased member
        /// name is formatted into the label's localization key, so a new member also needs a
        /// matching key.
        /// </summary>
        private enum FilterMode {
            All,
            Hero,
            Cubelets,
            Chests,
            Weapons,
            Armor,
            Jewelry
        }
        private FilterMode currentFilterMode;
        private int filterModeCount;

        /// <summary>
        /// Index into both items and enumItems, which must stay parallel. Index 0 always means
        /// "all" within the category.
        /// </summary>
        private int currentFilter;
        private int filterCount;

        /// <summary>
        /// Assigned nowhere here.
        /// </summary>
        private System.Enum currentEnumFilter;
        private List<string> items = new List<string>();
        /// <summary>
        /// Entry 0 is the FilterMode.All placeholder. Other entries are cast to the category's enum
        /// type only when currentFilter is above 0.
        /// </summary>
        private List<System.Enum> enumItems = new List<System.Enum>();

        private UILabel filterLabel;
        private UILabel filterDetailLabel;
        private UIButton filterButton;
        private UIButton detailButton;

        private Inventory inventory;

        /// <summary>
        /// Invoked at the end of every AdvanceOption call, and so after every filter or option
        /// change.
        /// </summary>
        public EventDelegate.Callback Changed;
 
        public InventoryFilterHelper (Inventory inventory, UIButton filterbutton, UIButton detailButton) {
            this.inventory = inventory;
            this.filterButton = filterbutton;
            this.detailButton = detailButton;
            EventDelegate.Add(filterbutton.onClick, OnFilterButtonClick);
            EventDelegate.Add(detailButton.onClick, OnDetailButtonClick);

            // Takes the first UILabel below each button, inactive ones included. A button without
            // a label makes the array empty and indexing it throws.
            filterLabel = filterbutton.gameObject.GetComponentsInChildren<UILabel>(true)[0];
            filterDetailLabel = detailButton.gameObject.GetComponentsInChildren<UILabel>(true)[0];

            // Seven modes, so the modulo below wraps back to All.
            filterModeCount = System.Enum.GetValues (typeof (FilterMode)).Length;
            Reset ();
        }

        public void Reset () {
            AdvanceFilter (true);
            AdvanceOption (true);
        }

        public void AdvanceFilter (bool reset = false) {
            // Example: from Jewelry (6), (6 + 1) % 7 = 0 gives All. With reset set, the mode is
            // All regardless of the current one.
            currentFilterMode = (FilterMode)(reset ? 0 : ((int)currentFilterMode + 1) % filterModeCount);

            items.Clear ();
            enumItems.Clear ();

            // Every category starts with the "all items" option, so a category with sub-options
            // has one more entry than its sub-option list.
            items.Add (LocaUtil.GetText(LocaKeys.UI_DG_ALLITEMS));
            enumItems.Add (FilterMode.All);

            switch(currentFilterMode) {

                case FilterMode.All:
                    break;
                case FilterMode.Hero:
                    AddHeroSubFilterItems ();
                    break;
                case FilterMode.Cubelets:
                    AddCubeletSubFilterItems ();
                    break;
                case FilterMode.Chests:
                    // Only the labels are cleared and the placeholder stays in enumItems.
                    // filterCount becomes 0, so the option label is empty, the detail button is
                    // hidden and currentFilter stays 0.
                    items.Clear();
                    break;
                case FilterMode.Weapons:
                    AddWeaponSubFilterItems ();
                    break;
                case FilterMode.Armor:
                    AddArmorSubFilterItems ();
                    break;
                case FilterMode.Jewelry:
                    AddJewelrySubFilterItems ();
                    break;
            }

            // The count comes from the labels, not enumItems. All mode gives 1, which hides the
            // detail button.
            filterCount = items.Count;
            AdvanceOption (true);
            filterLabel.text = GetFilterLabel ();

            detailButton.gameObject.SetActive(filterCount > 1);
        }

        public void AdvanceOption (bool reset = false) {
            // The zero check keeps an empty option list from taking a modulo by zero. Example:
            // with 4 options, index 3 advances to 0.
            currentFilter = reset || filterCount == 0 ? 0 : (currentFilter + 1) % filterCount;
            filterDetailLabel.text = GetOptionLabel ();

            if (Changed != null)
                Changed ();
        }

        public string GetFilterLabel () {
            // Example: Weapons becomes "weapons", which is placed into the UI_DG_NOITEMS format
            // and then localized.
            return LocaUtil.GetText(string.Format( LocaKeys.UI_DG_NOITEMS, currentFilterMode.ToString().ToLower() ));
        }

        public string GetOptionLabel () {
            // Empty when the category has no options, as with Chests.
            return filterCount > 0 ? items[currentFilter] : string.Empty;
        }

        private void AddCubeletSubFilterItems () {

            // One option for each CUBELET_IDs value. The label is the localized sprite path, and
            // the ID is added at the same index in enumItems.
            foreach (CUBELET_IDs id in (CUBELET_IDs[])System.Enum.GetValues (typeof (CUBELET_IDs)) ) {
                items.Add (LocaUtil.GetText( CubeletsUtil.GetCubeletSpritePath (id) ));
                enumItems.Add (id);
            }
        }

        /// <summary>
        /// All mode returns the inventory's own slot list, empty slots included. Other modes build
        /// a new list, and since every predicate requires an item, empty slots drop out there. The
        /// local list hides the items field.
        /// </summary>
        public List<InventorySlot> GetFilteredSlots () {

            if (currentFilterMode == FilterMode.All) 
                return inventory.slots;
            
            List<InventorySlot> items = new List<InventorySlot>();

            foreach(InventorySlot slot in inventory.slots ) {

                bool isItem = false;

                switch(currentFilterMode) {
					case FilterMode.Hero:
						isItem = FilterForHeroes (slot);
						break;
					case FilterMode.Cubelets:
						isItem = FilterForCubelets (slot);
						break;
					case FilterMode.Chests:
						isItem = FilterForChests (slot);
						break;
					case FilterMode.Weapons:
						isItem = FilterForWeapons (slot);
						break;
					case FilterMode.Armor:
						isItem = FilterForArmor (slot);
						break;
					case FilterMode.Jewelry:
						isItem = FilterForJewelry (slot);
						break;
                }

                if(isItem)
                    items.Add(slot);
            }

            return items;
        }

        private bool FilterForHeroes (InventorySlot slot) {
            EquipableItem item = GetEquipableForHeroFilter (slot);

            // Any equipable item passes with option 0. Otherwise the option is read as a hero
            // Class and checked for usability.
            return item != null && 
                (IsFilterModeAll () || HeroEquipper.IsUsableByClass((Class)enumItems[currentFilter], item));
        }

        private bool FilterForCubelets (InventorySlot slot) {
            // The CubeletItem cast is evaluated only after the type check has passed. Matching
            // uses the item's base cubelet ID.
            return ItemTypeMatchesSlot (slot, Common.Item.ITEM_TYPE.CUBELET) && 
                (IsFilterModeAll () || ((CubeletItem)slot.GetItem ()).BaseCubeletID () == (CUBELET_IDs)enumItems[currentFilter]);
        }

        private bool FilterForChests (InventorySlot slot) {
            return ItemTypeMatchesSlot (slot, Common.Item.ITEM_TYPE.CHEST);
        }

        private bool FilterForWeapons (InventorySlot slot) {
            EquipableItem item = GetEquipableForHeroFilter (slot);

            if (item != null) {

                // An item counts as a weapon when it has slot affinity. Only then is its weapon
                // type compared with the option.
                if (item.ContainsSlotAffinity ())
                    return IsFilterModeAll () || item.GetWeaponType () == (WEAPON_TYPE)enumItems[currentFilter];
            }

            return false;
        }

        private bool FilterForArmor (InventorySlot slot) {
            EquipableItem item = GetEquipableForHeroFilter (slot);

            if (item != null) {

                // Armor is recognized by non-null armor attributes on the item's recipe blueprint.
                if (item.ItemRecipeBlueprint ().armorAttributes != null)
                    return IsFilterModeAll () || item.ItemRecipeBlueprint ().armorAttributes.armorType == (ARMOR_TYPE)enumItems[currentFilter];
            }

            return false;
        }

        private bool FilterForJewelry (InventorySlot slot) {
            EquipableItem item = GetEquipableForHeroFilter (slot);

            return item != null && item.ItemRecipeBlueprint ().jewelryAttributes != null && 
                (IsFilterModeAll () || item.ItemRecipeBlueprint ().jewelryAttributes.jewelryType == (JEWLERY_TYPE)enumItems[currentFilter]);
        }
        
        /// <summary>
        /// Tests the sub-option, unlike IsAllFilter, which tests the category.
        /// </summary>
        private bool IsFilterModeAll () {
            return currentFilter == 0;
        }

        public bool IsAllFilter () {
            return currentFilterMode == FilterMode.All;
        }

        private static bool ItemTypeMatchesSlot (InventorySlot slot, Common.Item.ITEM_TYPE type) {
            return slot.GetItem () != null && slot.GetItem ().itemType == type;
        }

        private static EquipableItem GetEquipableForHeroFilter (InventorySlot slot) {
            // Non-equipable items produce null through the as cast, which rejects them in the
            // hero, weapon, armor and jewelry filters.
            return slot.GetItem () != null ? slot.GetItem () as EquipableItem : null;
        }

        private void OnFilterButtonClick () {
            AdvanceFilter (false);
        }

        private void OnDetailButtonClick () {
            AdvanceOption (false);
        }
    }

    /// <summary>
    /// Base for item action buttons. Subclasses override DoButtonAction and HasValidItemType.
    /// Visibility is recalculated on enable and on each selection event.
    /// </summary>
    public class ItemButtonEnabler : MonoBehaviour {
        public UIButton button;

        protected GameInventoryItem selectedItem;

        void Start () {
            // Registered once in Start, while the selection listener follows enable and disable.
            EventDelegate.Add(button.onClick, DoButtonAction);
        }

        protected virtual void DoButtonAction () {
        }

        void OnSelectedItem (SelectedUIEvent e) {
            // A selected object without a GameInventoryItem leaves this null, which hides the
            // button.
            selectedItem = e.SelectedGameObject.GetComponent<GameInventoryItem>();
            UpdateUnlockChestButtonState();
        }

        void OnEnable () {
            Events.Instance.AddListener<SelectedUIEvent> (OnSelectedItem);
            UpdateUnlockChestButtonState();
        }

        void OnDisable () {
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedItem);
            // Clearing the selection keeps the button hidden on the next enable until a new item
            // is selected.
            selectedItem = null;
        }

        public void UpdateUnlockChestButtonState () {
            // Shown only if a button is assigned, a cell is selected, that cell holds an item and
            // the subclass accepts its type.
            button.gameObject.SetActive (HasAvailableButton () && selectedItem != null && selectedItem.GetItem () != null && HasValidItemType());
        }

        protected virtual bool HasValidItemType () {
            return true;
        }

        private bool HasAvailableButton () {
            return button != null;
        }

        /// <summary>
        /// For subclasses: true only when the current activity has a dungeon instance that reports
        /// IsDungeon.
        /// </summary>
        protected bool InDungeon () {
            DungeonInstance dungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;
            return dungeon != null && dungeon.IsDungeon();
        }
    }

    public class ItemCounter : MonoBehaviour {
        public List<UIGrid> grids;
        public ITEM_SLOT slot;

        /// <summary>
        /// Counts children across all grids in list order and activates the first count of them.
        /// Example: grids with 3 and 2 children and count 4 turn on all three in the first grid,
        /// the first child of the second, and turn off its last child. Count 0 hides every child.
        /// </summary>
        public void SetCount (int count) {
            int i = 1;

            foreach (UIGrid grid in grids) {
                foreach (Transform t in grid.GetChildList()) {
                    t.gameObject.SetActive (count >= i);
                    i++;
                }
            }
        }
    }
}
