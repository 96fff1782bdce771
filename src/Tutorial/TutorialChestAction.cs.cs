/*
 * Guides the player through a timed chest with a hint pointer, moving it to whichever button comes
 * next. It follows three sources: the view model's state changes, the unlocking display's purchase
 * states and global chest events. State changes are debounced through a delayed call that reads
 * the last stored state. After a finished purchase, view states are ignored, and the pointer moves
 * to the home button once the purchase display returns to idle.
 */
using UnityEngine;
using Common.Util;
using Common.ObjectManager;
using Common.UI;
using Common.EventManagement;
using Common.Messaging;
using Common.UI.NGUI;
using Village.TimedChests;


namespace Tutorial
{
    public class TutorialChestAction : TutorialAction
    {
        public TutorialValueSet[] onOpenedSets;

        public Village.TimedChests.TimedChestViewModel viewModel;
        public Village.TimedChests.TimedChestUnlockingDisplay unlockingDisplay;

        public Common.UI.NGUI.UIAdvancedButton freeRewardsButton;
        public Common.UI.NGUI.UIAdvancedButton premiumRewardsButton;
        public Common.UI.NGUI.UIAdvancedButton freeClaimButton;
        public UIButton homeButton;

        private HintPointer _pointer;

        private Village.TimedChests.TimedChestViewModel.State _currentState;
        private bool _isPremium;
        private bool _isPremiumShown;
        /// <summary>
        /// Seconds to wait after activation or a state change before placing the pointer.
        /// </summary>
        private float delay = 0.5f;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if(active)
            {
                Events.Instance.AddListener<TimedChestEvent>(OnTimedChestEvent);
                viewModel.StateChangedEvent += OnStateChanged;
                unlockingDisplay.OnPurchaseStateChanged += OnPurchaseStateChanged;

                // The pointer object is enabled briefly so GetComponentInChildren, which skips
                // inactive objects by default, can find the HintPointer. It is then hidden until
                // the delayed call decides where to show it.
                pointObject.SetActive(true);
                _pointer = pointObject.GetComponentInChildren<HintPointer>();

                pointObject.SetActive(false);
                Invoker.Invoke(DelayedPointer, delay);
            }
            else
            {
                Events.Instance.RemoveListener<TimedChestEvent>(OnTimedChestEvent);
                viewModel.StateChangedEvent -= OnStateChanged;
                unlockingDisplay.OnPurchaseStateChanged -= OnPurchaseStateChanged;
            }
        }

        void LateUpdate()
        {
            if(!IsActive)
                return;

            // Runs once: on the first frame the premium button is active and enabled, it is
            // re-shown through the size-recalculating helper, and the flag stops later calls.
            if(!_isPremiumShown && premiumRewardsButton.isActiveAndEnabled)
            {
                UIUtil.SetActiveAndRecalculateSizeOnDeactivation(premiumRewardsButton, true);
                _isPremiumShown = true;
            }
        }

        void OnPurchaseStateChanged(Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState state)
        {
            if(state == Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.TransitionToPurchase)
                pointObject.SetActive(false);

            if(state == Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.PurchaseFinished)
            {
                _isPremium = true;
                UIUtil.SetActiveAndRecalculateSizeOnDeactivation(premiumRewardsButton, false);
            }

            // Idle only redirects the pointer to home after PurchaseFinished has set _isPremium;
            // an idle state before any purchase leaves the pointer alone.
            if(state == Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.Idle && _isPremium)
            {
                pointObject.SetActive(true);
                _pointer.SetTarget(homeButton.transform);
            }
        }

        void OnStateChanged(Village.TimedChests.TimedChestViewModel.State state)
        {
            // After a premium purchase the pointer stays on the home button, so view states no
            // longer move it.
            if(_isPremium)
                return;

            pointObject.SetActive(false);

            _currentState = state;

            // Cancelling before rescheduling collapses quick changes into one placement: for
            // example, Overview then Rewards within 0.5 s gives a single placement for Rewards.
            Invoker.CancelInvoke(DelayedPointer);
            Invoker.Invoke(DelayedPointer, delay);
        }

        void DelayedPointer()
        {
            // Any other state leaves the pointer hidden, as does a target button that is not
            // active and enabled.
            switch(_currentState)
            {
                case TimedChestViewModel.State.Overview:

                    if(freeRewardsButton.isActiveAndEnabled)
                    {
                        pointObject.SetActive(true);
                        _pointer.SetTarget(freeRewardsButton.transform);
                    }

                    break;

                case TimedChestViewModel.State.Rewards:

                    if(freeClaimButton.isActiveAndEnabled)
                    {
                        pointObject.SetActive(true);
                        _pointer.SetTarget(freeClaimButton.transform);
                    }

                    break;
            }
        }

        void OnTimedChestEvent(TimedChestEvent e)
        {
            switch(e.type)
            {
                // Opening the chest hides the pointer and records the configured tutorial values.
                case TimedChestEventType.Opened:

                    pointObject.SetActive(false);
                    foreach(TutorialValueSet v in onOpenedSets)
                        ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(v);

                    break;
            }
        }
    }
}
