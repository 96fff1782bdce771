/*
 * Shows the free and premium timed chests and switches to a reward list for one of them. A small
 * state machine has two states. Overview shows both chest displays, and Rewards shows the reward
 * list and the unlock panel. Every state change goes through SetState, which also raises
 * StateChangedEvent. The back button steps from Rewards to Overview, or closes the dialog from
 * Overview.
 */
using System.Collections.Generic;
using UnityEngine;
using Matrix;
using Common.UI.Elements;
using Common.Material;
using Common.UI.Manager;
using Common.UI.FSM;
using Common.Item;
using Common.Hero;
using Common.Util;

namespace Village.TimedChests
{
    public class TimedChestViewModel : ViewModel, UIManagement.IHistory
    {
        public UIButton backButton;
        public TimedChestDisplay freeChestDisplay;
        public TimedChestDisplay premiumChestDisplay;
        public GenericRewardScrollView rewards;
        public TimedChestUnlockingDisplay unlockDisplay;
        public UISprite bg;

        public enum State
        {
            Overview,
            Rewards
        }

        public delegate void StateChanged(State newState);

        public event StateChanged StateChangedEvent;

        /// <summary>
        /// Its states are registered in InitViewModel before the first SetState, so ChangeState
        /// always finds them.
        /// </summary>
        private StateMachine fsm = new StateMachine();

        public override void InitViewModel()
        {
            bg.ResizeCollider();

            AddOverviewState();
            AddRewardsState();

            // The back button and the history-back hook share one handler, so both behave the same
            // way.
            EventDelegate.Add(backButton.onClick, this.OnHistoryBack);

            // Both chest displays open the same reward view, each passing itself in.
            RegisterRewardButton(freeChestDisplay);
            RegisterRewardButton(premiumChestDisplay);

            SetState(State.Overview);
        }
        
        private void RegisterRewardButton(TimedChestDisplay display)
        {
            // The lambda captures the display argument, so each button opens the rewards of its
            // own chest.
            EventDelegate.Add(display.rewardButton.onClick, ()=>{
                this.OpenRewardView(display);
            });
        }
        
        private void AddOverviewState()
        {
            // The last argument, true, is passed the same way in both states.
            fsm.AddStates(
                State.Overview,
                GameObjectModifier.Activate(freeChestDisplay.gameObject, true),
                GameObjectModifier.Activate(premiumChestDisplay.gameObject, true),
                GameObjectModifier.Deactivate(rewards.gameObject, true)
            );
        }

        private void AddRewardsState()
        {
            fsm.AddStates(
                State.Rewards,
                GameObjectModifier.Deactivate(freeChestDisplay.gameObject, true),
                GameObjectModifier.Deactivate(premiumChestDisplay.gameObject, true),
                GameObjectModifier.Activate(rewards.gameObject, true)
            );
        }
        
        public void OpenRewardView(TimedChestDisplay display)
        {
            TimedChestInstance chest = display.GetChest();
            TimedChestObserver observer = display.chestObserver;

            List<GenericLoot> allRewards = new List<GenericLoot>();

            // Every base reward has its chance forced to 1 before display.
            allRewards = MaterialUtil.CloneMaterial(chest.GetRewards());
            allRewards.ForEach(l => l.chance = 1f);

            // merge in path rewards
            List<GenericLoot> pathRewards = MaterialUtil.CloneMaterial(chest.GetPathRewards());

            // Path rewards are appended after the base rewards and keep their own chance values.
            allRewards.AddRange(pathRewards);
            rewards.Set(allRewards);

            // The unlock panel follows this chest's observer while the reward view is open.
            unlockDisplay.Set(observer);

            SetState(State.Rewards);
        }
        
        private void SetState(State state)
        {
            fsm.ChangeState(state);
            // The null check skips the raise when nothing is subscribed.
            if (StateChangedEvent != null)
                StateChangedEvent(state);
        }

        public void OnHistoryBack()
        {
            // The state machine returns the current state untyped, and the stored keys are State
            // values, so it is cast back.
            State curState = (State)fsm.GetCurrentState();

            if (curState == State.Rewards)
            {
                // The unlock panel gets the first chance to consume the back press. Only when it
                // declines, and its purchase machine is Idle, does the view return to Overview.
                // Otherwise the press is ignored.
                if (!unlockDisplay.HandleHistoryBack())
                {
                    // purchase state idle
                    if((TimedChestUnlockingDisplay.PurchaseState)unlockDisplay.purchaseState.GetCurrentState() == TimedChestUnlockingDisplay.PurchaseState.Idle)
                    {
                        SetState(State.Overview);
                    }
                }
            }
            else
            {
                // In Overview, going back closes the whole dialog.
                UIExtension.CloseDialogForObject(this, string.Empty);
            }
        }

    }
}
