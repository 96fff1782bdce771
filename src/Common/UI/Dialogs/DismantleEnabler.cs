/*
 * Adds a dismantle button to the sell/delete enabler for equipable items. A click first plays a
 * tutorial trigger. On later clicks it asks for confirmation outside a dungeon, or shows an
 * Ok-only popup inside one. The confirmed StartAction hands the selected item to an ItemSeller,
 * either bundled into a server CompositeRequest when IsDirty is set or sold directly. When the
 * seller reports the removal, the selection is cleared if its item is gone and the view is
 * refreshed.
 */
namespace Common.UI.Dialogs
{
    using Common.Dungeon;
    using Common.Item;
    using Common.ObjectManager;
    using Common.Util;
    using Server;
    using Tutorial;
    using UnityEngine;

    public class DismantleEnabler : SellDeleteItemEnabler
    {
        public UIButton button;

        public override void InitViewModel()
        {
            base.InitViewModel();
            EventDelegate.Add(this.button.onClick, new EventDelegate.Callback(this.ConfirmDismantle));
        }

        protected void ConfirmDismantle()
        {
            string triggerName = "3849";
            // Until the trigger has fired once, a click only shows the tutorial, so dismantling
            // takes a later click.
            if (TutorialInfoUI.WasTriggeredBefore(triggerName))
            {
                DungeonInstance currentDungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;
                if (currentDungeon == null)
                {
                    // StartAction is the callback for the Ok button; Cancel does nothing here.
                    PopUpUtil.ShowTwoButtonPopUp("3869", "3918", null, new EventDelegate.Callback(this.StartAction), string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, PopUpUtil.ButtonType.Cancel, true, true, null, 0);
                }
                else
                {
                    PopUpUtil.ShowPopUp("3864", "3887", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
                }
            }
            else
            {
                TutorialInfoUI.Trigger(triggerName, base.gameObject);
            }
        }

        private void OnItemRemoved()
        {
            // The selection holder can remain after its item has been sold, so a holder with no
            // item is dropped before refreshing.
            if ((this.selectedItem != null) && (this.selectedItem.GetItem() == null))
            {
                this.selectedItem = null;
            }
            this.Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();
            // Button visibility is recalculated on every refresh, including the one after a
            // removal.
            this.button.gameObject.SetActive(this.ShowButton());
        }

        private void StartAction()
        {
            if (this.selectedItem != null)
            {
                ItemSeller seller = new ItemSeller(ObjectManagerHub.Instance.InventoryManager.GetInventory());
                seller.AddItem(this.selectedItem.GetItem());
                // The listener is registered before either sale path runs.
                seller.SetItemRemovedListener(new EventDelegate.Callback(this.OnItemRemoved));
                if (this.IsDirty)
                {
                    // Delegates are added in this order: active hero payload, inventory changes,
                    // then the sale itself. Run is called before the request is sent, and IsDirty
                    // is then cleared.
                    CompositeRequest request = new CompositeRequest("1DGFF1", null, RequestType.Normal);
                    request.AddDelegate(new CompositeRequestDelegate(ObjectManagerHub.Instance.HeroManager.BuildActiveHeroPayload));
                    request.AddDelegate(new CompositeRequestDelegate(ObjectManagerHub.Instance.InventoryManager.DataChanged));
                    request.AddDelegate(new CompositeRequestDelegate(seller.SellDataChanged));
                    request.Run(null);
                    GameServer.Send(request);
                    this.IsDirty = false;
                }
                else
                {
                    seller.SellItems();
                }
            }
        }

        protected override bool HasValidItemType()
        {
            // Only equipable items can be dismantled.
            return (this.selectedItem.GetItem().itemType == ITEM_TYPE.EQUIPABLE);
        }
    }
}
