/*
 * Runs a chest-unlocking screen through two state machines. One shows free or premium chest
 * visuals; the other steps a purchase from idle, through a tweened transition and a reward reveal,
 * to collection and back to idle. Awake wires the buttons and has the static helper register, for
 * each state, the modifiers to apply on entry: object activation, tweens, animations, labels and
 * delayed calls. Set attaches an observer whose events refresh the name, description, time and
 * price. A button click either shows a failure popup or calls chest.Unlock, whose callbacks
 * advance the purchase state; taps, the back key and unscaled delayed calls then walk the
 * remaining states, and notifications stay blocked outside Idle.
 */
using System;
using System.Collections.Generic;
using Common.Material;
using Common.ObjectManager;
using Common.UI;
using Common.UI.Elements;
using Common.UI.FSM;
using Common.Util;
using Game.Audio;
using UnityEngine;

namespace Village.TimedChests
{
    /// <summary>
    /// Holds the scene references that the helper's modifiers act on; both state machines are
    /// filled in Awake, so Set and the buttons rely on Awake having run first.
    /// </summary>
    public class TimedChestUnlockingDisplay : MonoBehaviour
    {
        /// <summary>
        /// Each value gets its own shown list and the other value's list as its hidden list in
        /// ApplyChestStateModifiers.
        /// </summary>
        public enum ChestState
        {
            Free,
            Premium
        }

        /// <summary>
        /// Purchase and Rewards advance when tapToContinue is tapped; PurchaseFinished moves to
        /// Rewards after 1.5 s and RewardsCollected to Idle after 1 s, both on unscaled time; a tap
        /// in any other state jumps straight to Idle.
        /// </summary>
        public enum PurchaseState
        {
            Idle,
            TransitionToPurchase,
            Purchase,
            PurchaseFinished,
            Rewards,
            RewardsCollected
        }

        public delegate void StateChanged(PurchaseState newState);
        /// <summary>
        /// Raised by UpdatePurchaseState right after the purchase state machine has been told to
        /// change, with the same state value.
        /// </summary>
        public event StateChanged OnPurchaseStateChanged;

        /// <summary>
        /// Keyed by ChestState; filled by ApplyChestStateModifiers in Awake.
        /// </summary>
        public StateMachine chestState = new StateMachine();
        /// <summary>
        /// Keyed by PurchaseState; filled by BuildStateMachines in Awake.
        /// </summary>
        public StateMachine purchaseState = new StateMachine();

        public UILabel nameLabel;
        public UILabel descLabel;
        public UILabel timeLabel;

        public UIButton premiumButton;
        public UIButton freeButton;
        /// <summary>
        /// Passed to the Activate modifier in the Premium state and given as the hidden list in the
        /// Free state; freeGameObjects gets the mirror treatment.
        /// </summary>
        public List<GameObject> premiumGameObjects;
        public List<GameObject> freeGameObjects;
        public Animation freeAnimation;
        public Animation premiumAnimation;

        public TweenPosition chestPosition;
        public TweenScale chestScale;

        public TweenPosition rewardChestPosition;
        public TweenScale rewardChestScale;

        /// <summary>
        /// Activated in Idle and handed to GameObjectModifier.CreateFromArray in every other
        /// purchase state.
        /// </summary>
        public List<GameObject> disabledWhilePurchasing;

        public UIButton tapToContinue;
        public UILabel tapToContinueLabel;
        public UIWidget tapCollider;

        public GameObject rewardContainer;
        public GenericRewardScrollView rewards;
        public TweenScale rewardScrollScale;

        public GameObject rays;

        /// <summary>
        /// StartCount is called on each of these when the rewards are collected.
        /// </summary>
        public List<GenericRewardCountDown> countDowns;

        public TimedChestViewModel viewModel;
        /// <summary>
        /// Added with a 0.85 s DelayedGameObjectModifier in PurchaseFinished and with a plain
        /// Activate in Rewards and RewardsCollected.
        /// </summary>
        public List<GameObject> chestGlows;

        private static float staticTimer;

        private TimedChestObserver observer;
        private TimedChestInstance chest;
        /// <summary>
        /// Stamped from realtimeSinceStartup when Unlock reports a start with false, and reset to 0
        /// after every finish; CheckPurchase measures the 0.7 s minimum from it.
        /// </summary>
        private float purchaseStartTime;

        public static string freeClip;
        public static string premiumClip;

        private void Awake()
        {
            var eventDelegate = EventDelegate.Add(premiumButton.onClick, CheckPurchaseInit);
            var eventDelegate2 = EventDelegate.Add(freeButton.onClick, CheckPurchaseInit);
            var eventDelegate3 = EventDelegate.Add(tapToContinue.onClick, ContinueTapped);
            // Both calls also reset both idle animations to their start, so both chests are
            // rewound whichever chest state is entered.
            TimedChestUnlockingHelper.ApplyChestStateModifiers(this, ChestState.Free, freeGameObjects, premiumGameObjects);
            TimedChestUnlockingHelper.ApplyChestStateModifiers(this, ChestState.Premium, premiumGameObjects, freeGameObjects);
            TimedChestUnlockingHelper.BuildStateMachines(this);
        }

        public void Set(TimedChestObserver observer)
        {
            // Dropping the old observer first stops its events from still reaching this display
            // after the switch.
            Unregister();
            this.observer = observer;
            Register();
            // With a null observer the chest becomes null, so UpdateData leaves the labels
            // unchanged, the chest state falls back to Free, and the reset to Idle unblocks
            // notifications.
            UpdateChest((this.observer != null) ? observer.chest : null);
            UpdateChestState();
            UpdatePurchaseState(PurchaseState.Idle);
        }

        private void Unregister()
        {
            if (observer != null)
            {
                observer.OnTimeUpdated -= UpdateTime;
                observer.OnChestReceived -= UpdateChest;
                observer.OnUpdatedData -= UpdateData;
            }
        }

        private void Register()
        {
            if (observer != null)
            {
                observer.OnTimeUpdated += UpdateTime;
                observer.OnChestReceived += UpdateChest;
                observer.OnUpdatedData += UpdateData;
            }
        }

        /// <summary>
        /// Shared by Set, OnUpdatedData and OnChestReceived; does nothing until a chest is known.
        /// </summary>
        private void UpdateData()
        {
            if (chest == null)
                return;
            nameLabel.text = chest.GetName();
            descLabel.text = chest.GetDescription();
            UpdateTime(chest.GetTimeLeft());
            // The premium button shows the chest's price as a cost in the SKULLS currency.
            UIUtil.ShowCost(premiumButton.gameObject, new Currency(global::Common.Item.CURRENCY_IDs.SKULLS, chest.GetPrice()));
        }

        private void UpdateTime(int timeLeft)
        {
            TimedChestHelper.SetTime(timeLabel, timeLeft);

        }
        /// <summary>
        /// Also the OnChestReceived handler, so receiving a new chest instance refreshes every
        /// label at once.
        /// </summary>
        private void UpdateChest(TimedChestInstance chest)
        {
            this.chest = chest;
            UpdateData();
        }

        /// <summary>
        /// observer.premium is read only here, so a later change to it takes effect only on the
        /// next Set.
        /// </summary>
        private void UpdateChestState()
        {
            if (observer != null)
            {
                chestState.ChangeState((Enum)(observer.premium ? ChestState.Premium : ChestState.Free));
            }
            else
            {
                chestState.ChangeState(ChestState.Free);
            }
        }

        public void UpdatePurchaseState(PurchaseState state)
        {
            this.purchaseState.ChangeState(state);

            if (OnPurchaseStateChanged != null)
                OnPurchaseStateChanged(state);

            // Only Idle unblocks notifications, so every path back to Idle, including a failed
            // purchase, lifts the block.
            if (state == PurchaseState.Idle)
            {
                ObjectManagerHub.Instance.notificationManager.BlockNotifications(false);
            }
            else
            {
                ObjectManagerHub.Instance.notificationManager.BlockNotifications(true);
            }
        }
        /// <summary>
        /// Both the free and the premium button land here, and it expects Set to have supplied a
        /// chest. Any time left above zero only shows the failure popup; at zero or below the
        /// unlock goes to the chest with both callbacks.
        /// </summary>
        private void CheckPurchaseInit()
        {
            if (chest.GetTimeLeft() > 0)
            {
                TimedChestUtil.ShowGenericPopup();
            }
            else
            {
                chest.Unlock(OnFinishedPurchase, OnStartedPurchase, gameObject);
            }
        }

        /// <summary>
        /// Unlock reports true to begin the chest tween transition and false to stamp the moment
        /// the purchase clock starts.
        /// </summary>
        private void OnStartedPurchase(bool starting)
        {
            if (starting)
            {
                UpdatePurchaseState(PurchaseState.TransitionToPurchase);
            }
            else
            {
                purchaseStartTime = Time.realtimeSinceStartup;
            }
        }

        private void OnFinishedPurchase(bool success)
        {
            if (success)
            {
                // CheckPurchase runs synchronously here, so it still reads the stamp before the
                // reset below clears it.
                CheckPurchase();
            }
            else
            {
                TimedChestUtil.ShowGenericPopup();
                UpdatePurchaseState(PurchaseState.Idle);
            }
            purchaseStartTime = 0f;
        }

        /// <summary>
        /// Keeps the Purchase state from appearing less than 0.7 s after the stamp. Stamped at 10.0
        /// and finished at 10.3 gives an elapsed 0.3, so the switch is scheduled 0.4 s later;
        /// finished at 10.9 switches at once. With no stamp (0), elapsed is the whole time since
        /// startup.
        /// </summary>
        private void CheckPurchase()
        {
            var elapsed = Time.realtimeSinceStartup - purchaseStartTime;
            if (elapsed > 0.7f)
            {
                SwitchToPurchaseState();
            }
            else
            {
                // Unscaled so the delay still runs when the game's time scale is changed.
                Invoker.InvokeUnscaled(() =>
                {
                    SwitchToPurchaseState();
                }, 0.7f - elapsed
                );
            }
        }

        /// <summary>
        /// The reward list is filled right after entering Purchase, so it is ready before the
        /// Rewards state shows the reward container.
        /// </summary>
        private void SwitchToPurchaseState()
        {
            UpdatePurchaseState(PurchaseState.Purchase);
            rewards.Set(chest.GetReceivedRewards());
        }

        private void ContinueTapped()
        {
            // The cast assumes the machine's current state is a PurchaseState, which holds because
            // only PurchaseState values are registered on it.
            var purchase = (PurchaseState) purchaseState.GetCurrentState();
            switch (purchase)
            {
                case PurchaseState.Purchase:
                    UpdatePurchaseState(PurchaseState.PurchaseFinished);
                    break;
                case PurchaseState.Rewards:
                    SwitchToRewardsCollectedState();
                    break;
                default:
                    SwitchToIdleState();
                    break;
            }
        }

        private void SwitchToRewardsCollectedState()
        {
            // Rewards are collected on the chest before the countdowns start and before the state
            // changes, so the collected view follows the actual collection.
            chest.CollectRewards();
            foreach (var countDown in countDowns)
            {
                countDown.StartCount();
            }
            UpdatePurchaseState(PurchaseState.RewardsCollected);
        }

        /// <summary>
        /// Public because the RewardsCollected state schedules it through InvokeUnscaled; the view
        /// model is told to go back only when one is assigned.
        /// </summary>
        public void SwitchToIdleState()
        {
            UpdatePurchaseState(PurchaseState.Idle);
            if (viewModel != null)
                viewModel.OnHistoryBack();
        }

        /// <summary>
        /// Treats the back key as a tap while tapToContinue is active and reports true to consume
        /// it; when the button is hidden it returns false and leaves the back key to the caller.
        /// </summary>
        public bool HandleHistoryBack()
        {
            var gameObject = this.tapToContinue.gameObject;
            var activeSelf = gameObject.activeSelf;
            if (activeSelf)
                ContinueTapped();
            return activeSelf;
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps observer events from reaching this component after it is
            // destroyed, and the cancels target delayed calls that may still be pending.
            Unregister();
            Invoker.CancelInvokeUnscaled(SwitchToPurchaseState);
            Invoker.CancelInvokeUnscaled(SwitchToIdleState);
        }
    }

    public static class TimedChestUnlockingHelper
    {
        /// <summary>
        /// Called once per chest state from Awake; each AddStates call adds modifiers for that one
        /// state, here the shown objects, the hidden objects and both idle animation resets.
        /// </summary>
        public static void ApplyChestStateModifiers(TimedChestUnlockingDisplay display, TimedChestUnlockingDisplay.ChestState state, List<GameObject> shownObjects, List<GameObject> hiddenObjects)
        {
            display.chestState.AddStates(state, GameObjectModifier.Activate(shownObjects.ToArray()));
            display.chestState.AddStates(state, GameObjectModifier.CreateFromArray(hiddenObjects.ToArray()));
            display.chestState.AddStates(state, new AnimationSetToStartModifier(display.freeAnimation,  "Chest_Free_Idle"));
            display.chestState.AddStates(state, new AnimationSetToStartModifier(display.premiumAnimation,  "Chest_Premium_Idle"));
        }

        /// <summary>
        /// Each setup registers one purchase state on its own, so the calls do not depend on their
        /// order.
        /// </summary>
        public static void BuildStateMachines(TimedChestUnlockingDisplay display)
        {
            SetupIdleState(display);
            SetupTransitionToPurchaseState(display);
            SetupPurchaseState(display);
            SetupPurchaseFinishedState(display);
            SetupRewardsState(display);
            SetupRewardsCollectedState(display);
        }

        /// <summary>
        /// The only state that passes true to AddDisabledWhilePurchasing, and it snaps the chest
        /// tweens back to their start instead of playing them.
        /// </summary>
        private static void SetupIdleState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.Idle, true);
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.Idle, new StateModifier[]
            {
                GameObjectModifier.Deactivate(display.rewardContainer, true),
                new TweenSetToStartModifier(display.chestPosition, true),
                new TweenSetToStartModifier(display.chestScale, true)
            });
        }

        /// <summary>
        /// Plays the chest position and scale tweens forward from wherever they stand, while the
        /// reward container stays hidden.
        /// </summary>
        private static void SetupTransitionToPurchaseState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.TransitionToPurchase, false);
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.TransitionToPurchase, new StateModifier[]
            {
                GameObjectModifier.Deactivate(display.rewardContainer, true),
                new TweenForwardModifier(display.chestPosition, false, false),
                new TweenForwardModifier(display.chestScale, false, false)
            });
        }

        /// <summary>
        /// Snaps the chest tweens to their end, so the chest reaches its final place even if the
        /// transition tweens have not finished, and shows the tap button with the collect label.
        /// </summary>
        private static void SetupPurchaseState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.Purchase, false);
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.Purchase, new StateModifier[]
            {
                GameObjectModifier.Deactivate(display.rewardContainer, true),
                new TweenSetToEndModifier(display.chestPosition, false),
                new TweenSetToEndModifier(display.chestScale, false),
                GameObjectModifier.Activate(display.tapToContinue.gameObject, true),
                new LabelLocaModifier("TIMED_CHEST_REWARDS_COLLECT_BUTTON", display.tapToContinueLabel, false)
            });
        }

        private static void SetupPurchaseFinishedState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.PurchaseFinished, false);
            // The InvokeUnscaled modifier moves the display on to Rewards 1.5 s after entry, so a
            // tap is not needed to reach the reward view.
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.PurchaseFinished, new StateModifier[]
            {
                GameObjectModifier.Deactivate(display.rewardContainer, true),
                new TweenSetToEndModifier(display.chestPosition, false),
                new TweenSetToEndModifier(display.chestScale, false),
                new AnimationPlayModifier(display.premiumAnimation, "Chest_Premium_Idle"),
                new AnimationPlayModifier(display.freeAnimation, "Chest_Free_Idle"),
                new InvokeUnscaled(()=> { display.UpdatePurchaseState(TimedChestUnlockingDisplay.PurchaseState.Rewards); }, 1.5f),
                new PlayUISound(SoundEffectType.UIJingleWingComplete, 0f)
            });

            // Each glow gets its own delayed modifier, so all glows appear 0.85 s after entering
            // PurchaseFinished.
            foreach (var glow in display.chestGlows)
            {
                display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.PurchaseFinished, new DelayedGameObjectModifier(glow, true, 0.85f));
            }
        }

        /// <summary>
        /// Reuses the tap button with the continue label, resizes its collider, and plays the
        /// reward chest and scroll tweens forward while the chest animations snap to their end.
        /// </summary>
        private static void SetupRewardsState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.Rewards, false);
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.Rewards, new StateModifier[]
            {
                GameObjectModifier.Activate(display.tapToContinue.gameObject, true),
                new LabelLocaModifier("TIMED_CHEST_REWARDS_COMPLETE_CONTINUE", display.tapToContinueLabel, false),
                new WidgetColliderResize(display.tapCollider),
                GameObjectModifier.Activate(display.rewardContainer, true),
                new TweenForwardModifier(display.rewardChestPosition, true, false),
                new TweenForwardModifier(display.rewardChestScale, true, false),
                new TweenForwardModifier(display.rewardScrollScale, true, false),
                new AnimationSetToEndModifier(display.premiumAnimation,  "Chest_Premium_Idle"),
                new AnimationSetToEndModifier(display.freeAnimation,  "Chest_Free_Idle"),
                GameObjectModifier.Activate(display.rays, true)
            });
            // Glows are switched on at once here, without the delay used in PurchaseFinished.
            AddChestGlows(TimedChestUnlockingDisplay.PurchaseState.Rewards, display);
        }

        /// <summary>
        /// Hiding the tap button ends tap input in this state, and the delayed SwitchToIdleState
        /// returns to Idle after 1 s of unscaled time.
        /// </summary>
        private static void SetupRewardsCollectedState(TimedChestUnlockingDisplay display)
        {
            AddDisabledWhilePurchasing(display, TimedChestUnlockingDisplay.PurchaseState.RewardsCollected, false);
            display.purchaseState.AddStates(TimedChestUnlockingDisplay.PurchaseState.RewardsCollected, new StateModifier[]
            {
                GameObjectModifier.Deactivate(display.tapToContinue.gameObject, true),
                GameObjectModifier.Activate(display.rewardContainer, true),
                new TweenSetToEndModifier(display.rewardChestPosition, false),
                new TweenSetToEndModifier(display.rewardChestScale, false),
                new TweenSetToEndModifier(display.rewardScrollScale, true),
                new AnimationSetToEndModifier(display.premiumAnimation,  "Chest_Premium_Idle"),
                new AnimationSetToEndModifier(display.freeAnimation,  "Chest_Free_Idle"),
                new InvokeUnscaled(display.SwitchToIdleState, 1f),
                GameObjectModifier.Activate(display.rays, true)
            });
            AddChestGlows(TimedChestUnlockingDisplay.PurchaseState.RewardsCollected, display);
        }

        /// <summary>
        /// Adds one Activate modifier per glow to the given state; an empty glow list adds nothing.
        /// </summary>
        private static void AddChestGlows(TimedChestUnlockingDisplay.PurchaseState state, TimedChestUnlockingDisplay display)
        {
            foreach (var current in display.chestGlows)
            {
                display.purchaseState.AddStates(state, GameObjectModifier.Activate(current, true));
            }
        }

        /// <summary>
        /// enabled is true only for Idle, which activates the list; every other state hands the
        /// same list to CreateFromArray.
        /// </summary>
        private static void AddDisabledWhilePurchasing(TimedChestUnlockingDisplay display, TimedChestUnlockingDisplay.PurchaseState purchaseState, bool enabled = false)
        {
            var stateMachine = display.purchaseState;
            var state = purchaseState;
            GameObjectModifier[] modifiers;
            if (enabled)
            {
                modifiers = GameObjectModifier.Activate(display.disabledWhilePurchasing.ToArray());
            }
            else
            {
                modifiers = GameObjectModifier.CreateFromArray(display.disabledWhilePurchasing.ToArray());
            }
            stateMachine.AddStates(state, modifiers);
        }
    }

    public static class TimedChestUtil
    {
        /// <summary>
        /// Shows a generic OK-only popup with the restock-failed title and description; used both
        /// while time remains and when the unlock fails, and the returned object is not used.
        /// </summary>
        public static void ShowGenericPopup()
        {
            var gameObject = PopUpUtil.ShowPopUp("RESTOCK_FAILED_TITLE", "RESTOCK_FAILED_DESCRIPTION", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
        }
    }
}
