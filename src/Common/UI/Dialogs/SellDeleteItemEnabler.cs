/*
 * Controls whether a sell/delete button is shown for the inventory item the player has selected.
 * UI selection events store the chosen item and refresh the view, and item events on the player
 * inventory only mark the view dirty. Each refresh toggles the button, passes it the current item
 * and then refreshes every view model in toNotify. Listeners are added in InitViewModel and
 * removed in OnDestroy.
 */
using Common.Dungeon;
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.UI.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class SellDeleteItemEnabler : ViewModel
    {
        public SellDeleteItem sellDelete;
        public List<ViewModel> toNotify;
        protected GameInventoryItem selectedItem;
        private bool showDeleteButton = true;

        public override void InitViewModel()
        {
            // The button reference is optional. With it unset, refreshing only updates the
            // dependent view models.
            if (sellDelete != default(SellDeleteItem))
                sellDelete.SetViewModel(this);

            Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUIElement);
            ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent>(OnItem);
        }

        protected void OnSelectedUIElement(SelectedUIEvent e)
        {
            // Any selected object replaces the stored item, so selecting something without a
            // GameInventoryItem clears it to null.
            selectedItem = e.SelectedGameObject.GetComponent<GameInventoryItem>();
            Refresh();
        }

        void OnItem(ItemEvent e)
        {
            // Inventory changes only flag the view as dirty here rather than refreshing it right
            // away.
            IsDirty = true;
        }

        protected virtual void OnEnable()
        {
            Refresh();

            // Re-triggers the stored item's selection element when the view is enabled again, so
            // listeners get its selection anew.
            if (selectedItem != default(GameInventoryItem))
                selectedItem.GetComponent<SelectedUIElement>().Trigger();
        }

        public override void Refresh()
        {
            base.Refresh();
            if (sellDelete != default(SellDeleteItem))
            {
                sellDelete.gameObject.SetActive(ShowButton());
                sellDelete.SetItem(selectedItem);
            }

            // Dependent view models refresh after the button, whether or not the button is set.
            foreach (ViewModel vm in toNotify)
                vm.Refresh();

        }

        protected bool ShowButton()
        {
            // The button is shown only when it has not been hidden by SetDeleteButtonVisible, an
            // item widget is selected, it holds an item, and that item passes the type check.
            return showDeleteButton && selectedItem != default(GameInventoryItem) && selectedItem.GetItem() != null && HasValidItemType();
        }

        protected virtual bool HasValidItemType()
        {
            DungeonInstance cdi = ObjectManagerHub.Instance.currentActivity.mDungeon;
            // Non-equipable items always qualify. Equipable items qualify only while the current
            // activity has a dungeon instance that reports IsDungeon.
            return selectedItem.GetItem().itemType != ITEM_TYPE.EQUIPABLE || (cdi != null && cdi.IsDungeon());
        }

        /// <summary>
        /// Lets other code hide or restore the button. The change takes effect through an immediate
        /// refresh.
        /// </summary>
        public void SetDeleteButtonVisible(bool value)
        {
            showDeleteButton = value;
            Refresh();
        }

        void OnDestroy()
        {
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUIElement);
            ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.RemoveListener<ItemEvent>(OnItem);
        }
    }
}
