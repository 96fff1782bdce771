/*
 * Steers the player to buy one shop item: the slot whose item ID equals itemIdString. Activation
 * subscribes to the shop view model's TabSet event. A tab set with slots present caches the
 * SlotRefs, hooks the matching slot's button click, aims the hint pointer at that button and
 * disables the tab colliders. A click on that button swaps this action's key for
 * onButtonClickedAction and applies the value sets. Deactivation unhooks the click, resets the
 * cached slot buttons, re-enables colliders and scrolling, and clears the caches so the next
 * activation scans again.
 */
using System;
using UnityEngine;
using Common.Shop;
using Common.UI;
using Common.UI.Dialogs;
using Common.UI.NGUI;
using Common.ObjectManager;


namespace Tutorial
{
    public class TutorialShopSlotAction : TutorialAction
    {
        public Transform slotParent;
        private SlotRef[] slotRefs;

        public Transform tabParent;
        private Collider[] colliders;

        private UIAdvancedButton buyPotionButton;
        private EventDelegate onClickedDelegate;

        public UIScrollView scrollView;

        public ShopViewModel shopViewModel;
        public string itemIdString;

        public ActionKey onButtonClickedAction;
        public TutorialValueSet[] valueSets;

        protected override void SetActive(bool active)
        {
            // When TutorialUtil.noTime() is true, the click outcome runs at once on both
            // activation and deactivation, and neither the subscription nor base.SetActive
            // happens.
            bool noTime = TutorialUtil.noTime();
            if(noTime)
            {
                OnPotionBuyClicked();
                return;
            }

            base.SetActive(active);

            if (active)
            {
                shopViewModel.TabSet += OnTabSet;
            }
            else
            {
                if (buyPotionButton != null)
                {
                    bool result = EventDelegate.Remove(buyPotionButton.onClick, OnPotionBuyClicked);
                }

                if (slotRefs != null)
                foreach (SlotRef slotRef in slotRefs)
                {
                    UIAdvancedButton button = slotRef.GetComponentInChildren<UIAdvancedButton>();
                    UIUtil.SwitchInteractableButton(button, false);
                }

                // Nulling slotRefs after the buttons are reset lets OnTabSet scan again on the
                // next activation, because it only scans when slotRefs is null or empty.
                slotRefs = null;

                if (colliders != null)
                foreach (Collider collider in colliders)
                {
                    collider.enabled = true;
                }
                colliders = null;

                shopViewModel.TabSet -= OnTabSet;

                scrollView.enabled = true;
            }
        }

        void OnTabSet(int tab)
        {
            // Scans once per activation; if slotParent has no children yet, nothing is cached and
            // the next TabSet event tries again.
            if (slotRefs == null || slotRefs.Length == 0)
            {
                int childCount = slotParent.childCount;
                if (childCount > 0)
                {
                    slotRefs = slotParent.GetComponentsInChildren<SlotRef>();

                    foreach (SlotRef slotRef in slotRefs)
                    {
                        UIAdvancedButton button = slotRef.GetComponentInChildren<UIAdvancedButton>();
                        Slot slot = slotRef.GetData();
                        // A matching slot gets the click hook and the pointer, while each other
                        // slot's button is passed to SwitchInteractableButton with true.
                        bool result = slot.GetItemID().Equals(itemIdString);
                        if (result)
                        {
                            buyPotionButton = button;

                            onClickedDelegate = EventDelegate.Add(button.onClick, OnPotionBuyClicked);

                            HintPointer pointer = pointObject.GetComponentInChildren<HintPointer>();
                            pointer.SetTarget(buyPotionButton.transform);
                        }
                        else
                        {
                            UIUtil.SwitchInteractableButton(button, true);
                        }
                    }

                    int tabChildCount = tabParent.childCount;
                    if (tabChildCount > 0)
                    {
                        // Tab colliders stay disabled until deactivation re-enables them.
                        if (colliders == null || colliders.Length == 0)
                        {
                            colliders = tabParent.GetComponentsInChildren<Collider>();

                            foreach (Collider collider in colliders)
                            {
                                collider.enabled = false;
                            }
                        }
                    }
                }
            }

            // Runs on every tab set, even when no scan happened, so scrolling stays off while the
            // action is active.
            scrollView.enabled = false;
        }

        /// <summary>
        /// Removes this action's key before adding the follow-up key, then writes each value set
        /// into the tutorial values.
        /// </summary>
        void OnPotionBuyClicked()
        {
            ObjectManagerHub om = ObjectManagerHub.Instance;
            om.TutorialManager.RemoveActiveKey(key);

            om.TutorialManager.AddActiveKey(onButtonClickedAction);

            foreach (var valueSet in valueSets)
            {
                om.TutorialManager.pTutorialValues.SetValue(valueSet);
            }
        }
    }
}
