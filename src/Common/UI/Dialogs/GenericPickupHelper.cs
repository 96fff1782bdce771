/*
 * Registers the modifiers that run on entering each state of the pickup dialog's state machine,
 * which gives a timed sequence. Idle resets the chest and after 0.1 s goes to MoveIn, which zooms
 * the chest. After 0.5 s more, TapToContinue shows the banner and the prompt. Open plays the chest
 * animation and after 2.5 s moves to MoveOut, which reveals the rewards and after 1.5 s reaches
 * TapToRewards. No timer here enters Open or CollectRewards, so both need a ChangeState call from
 * elsewhere.
 */
using Common.UI.FSM;
using Game.Audio;
using UnityEngine;
using Helpers;

namespace Common.UI.Dialogs
{
    public static class GenericPickupHelper
    {
        /// <summary>
        /// Each helper registers one state, but the helper names do not match the states they
        /// register (MoveIn registers Idle), so go by the state argument.
        /// </summary>
        public static void ConfigureStates(GenericPickupViewModel viewModel)
        {
            MoveIn(viewModel);
            TapToContinue(viewModel);
            ZoomIn(viewModel);
            Open(viewModel);
            MoveOut(viewModel);
            TapToRewards(viewModel);
            Rewards(viewModel);
        }

        private static void MoveIn(GenericPickupViewModel viewModel)
        {
            // Idle sets the chest tweens and animation back to their start and hides the rewards
            // and the banner, so the sequence starts from the same pose each time Idle is entered.
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.Idle, new StateModifier[]
            {
                GameObjectModifier.Deactivate(viewModel.rewardContainer, false),
                GameObjectModifier.Deactivate(viewModel.banner, false),
                new TweenSetToStartModifier(viewModel.zoomChest, false),
                new TweenSetToStartModifier(viewModel.moveChest, false),
                new AnimationSetToStartModifier(viewModel.animateChest, viewModel.animationName),
                new InvokeUnscaled(()=>viewModel.stateMachine.ChangeState(GenericPickupViewModel.State.MoveIn), 0.1f),
            });
        }

        private static void TapToContinue(GenericPickupViewModel viewModel)
        {
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.MoveIn, new StateModifier[]
            {
                new TweenForwardModifier(viewModel.zoomChest, false, true),
                new InvokeUnscaled(()=>viewModel.stateMachine.ChangeState(GenericPickupViewModel.State.TapToContinue), 0.5f),
            });
        }

        private static void ZoomIn(GenericPickupViewModel viewModel)
        {
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.TapToContinue, new StateModifier[]
            {
                GameObjectModifier.Activate(viewModel.tapToContinue.gameObject, false),
                GameObjectModifier.Activate(viewModel.banner, false),
                new TweenForwardModifier(viewModel.bannerScale, false, true),
                new LabelLocaModifier(StringTable.GetString2(34534), viewModel.tapToContinueLabel, false),
                new WidgetColliderResize(viewModel.tapToContinueWidget),
            });
        }

        private static void Open(GenericPickupViewModel viewModel)
        {
            // The banner scale tween is reversed first, and the banner object is handled 0.3 s
            // later. moveChest is reset before the open animation plays.
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.Open, new StateModifier[]
            {
                GameObjectModifier.Deactivate(viewModel.tapToContinue.gameObject, false),
                new TweenReverseModifier(viewModel.bannerScale, false),
                new DelayedGameObjectModifier(viewModel.banner, false, 0.3f),
                new TweenSetToStartModifier(viewModel.moveChest, false),
                new AnimationPlayModifier(viewModel.animateChest, viewModel.animationName),
                new InvokeUnscaled(()=>viewModel.stateMachine.ChangeState(GenericPickupViewModel.State.MoveOut), 2.5f),
                new PlayUISound(SoundEffectType.UIJingleWingComplete, 1.25f)
            });
        }

        private static void MoveOut(GenericPickupViewModel viewModel)
        {
            // Reverses the zoom while the chest moves and the rewards scale in. It also snaps the
            // chest animation to its end pose, as TapToRewards and CollectRewards do.
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.MoveOut, new StateModifier[]
            {
                GameObjectModifier.Activate(viewModel.rewardContainer, false),
                GameObjectModifier.Deactivate(viewModel.banner, false),
                new TweenReverseModifier(viewModel.zoomChest, false),
                new TweenForwardModifier(viewModel.moveChest, false, false),
                new TweenForwardModifier(viewModel.rewardScale, false, false),
                new AnimationSetToEndModifier(viewModel.animateChest, viewModel.animationName),
                new InvokeUnscaled(()=>viewModel.stateMachine.ChangeState(GenericPickupViewModel.State.TapToRewards), 1.5f),
            });
        }

        private static void TapToRewards(GenericPickupViewModel viewModel)
        {
            // Shows the tap prompt again with a different label and resizes the prompt widget's
            // collider after the label change. The inventory-full object goes through a
            // conditional modifier keyed on ShowInventoryFull.
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.TapToRewards, new StateModifier[]
            {
                GameObjectModifier.Activate(viewModel.tapToContinue.gameObject, false),
                new LabelLocaModifier(StringTable.GetString2(34569), viewModel.tapToContinueLabel, false),
                new WidgetColliderResize(viewModel.tapToContinueWidget),
                new AnimationSetToEndModifier(viewModel.animateChest, viewModel.animationName),
                new ConditionalGameObjectModifier(viewModel.inventoryFull, viewModel.ShowInventoryFull, true)
            });
        }

        private static void Rewards(GenericPickupViewModel viewModel)
        {
            // On entry, this adds the rewards to the inventory first, then calls OnHistoryBack
            // after 1.5 s.
            viewModel.stateMachine.AddStates(GenericPickupViewModel.State.CollectRewards, new StateModifier[]
            {
                GameObjectModifier.Activate(viewModel.rewardContainer, false),
                GameObjectModifier.Deactivate(viewModel.tapToContinue.gameObject, false),
                new AnimationSetToEndModifier(viewModel.animateChest, viewModel.animationName),
                new InstantInvoke(viewModel.AddToInventory),
                new InvokeUnscaled(viewModel.OnHistoryBack, 1.5f),
            });
        }
    }
}
