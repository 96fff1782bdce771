/*
 * Receives animation events fired by clips on this GameObject's Animator and re-dispatches them as
 * typed events through the dispatcher. Each event type is raised at most once per frame. The set
 * of types already raised is filled as events arrive and emptied in LateUpdate. General frame
 * events carry the controller given through SetParent. AttackAnimationStarted instead reads the
 * Animator's current attack parameters to look up the overriding clip, and sends the character
 * found in Awake.
 */
namespace Game.Core
{
    using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;
    using Common.EventManagement;
    using Common.ObjectManager;

    public class AnimationListener : MonoBehaviourWithDispatcher
    {
        /// <summary>
        /// Stays null until SetParent is called, so any events dispatched before then carry a null
        /// character.
        /// </summary>
        private CharController parent;
        private Animator animator;
        /// <summary>
        /// Found once in Awake by searching up the hierarchy. It is used only for
        /// AttackAnimationStartedEvent.
        /// </summary>
        private CharController character;

        /// <summary>
        /// Holds the event types already raised during the current frame. LateUpdate empties it.
        /// </summary>
        private HashSet<CharacterAnimationEventType> triggeredEvents = new HashSet<CharacterAnimationEventType>();

        private void Awake()
        {
            this.animator = GetComponent<Animator>();
            this.character = GetComponentInParent<CharController>();
        }

        #region Animation events
        //Called via animator event
        private void EnableMovement(float speed)
        {
            RaiseFrameEvent(CharacterAnimationEventType.EnableMovement);
        }

        private void DisableMovement()
        {
            RaiseFrameEvent(CharacterAnimationEventType.DisableMovement);
        }

        private void AttackApplyDamage()
        {
            RaiseFrameEvent(CharacterAnimationEventType.AttackApplyDamage);
        }

        private void AttackEnded()
        {
            RaiseFrameEvent(CharacterAnimationEventType.AttackAnimationEnded);
        }

        private void SkillAttackEnded()
        {
            RaiseFrameEvent(CharacterAnimationEventType.SkillAttackEnded);
        }

        private void SkillAttackTriggerEffect()
        {
            RaiseFrameEvent(CharacterAnimationEventType.SkillAttackTriggerEffect);
        }

        private void Step()
        {
            RaiseFrameEvent(CharacterAnimationEventType.StepTaken);
        }

        private void AttackStartSound()
        {
            RaiseFrameEvent(CharacterAnimationEventType.AttackStartSound);
        }

        private void AttackVoiceStartSound()
        {
            RaiseFrameEvent(CharacterAnimationEventType.AttackVoiceStartSound);
        }

        private void AttackSpecialStartSound()
        {
            RaiseFrameEvent(CharacterAnimationEventType.AttackSpecialStartSound);
        }

        private void VoiceCastSound()
        {
            RaiseFrameEvent(CharacterAnimationEventType.VoiceCastSound);
        }

        private void VoiceChargeCastSound()
        {
            RaiseFrameEvent(CharacterAnimationEventType.VoiceChargeCastSound);
        }

        /// <summary>
        /// The clip's int argument is forwarded as the event parameter.
        /// </summary>
        private void PlayAudioClip(int param)
        {
            RaiseFrameEvent(CharacterAnimationEventType.PlayAudioClip, param);
        }
        #endregion

        /// <summary>
        /// Returns true only on the first request for a type in a frame. Duplicates are keyed by
        /// type alone, so a second PlayAudioClip in the same frame is dropped even if its parameter
        /// differs.
        /// </summary>
        private bool CheckTriggerAllowed(CharacterAnimationEventType type)
        {
            if (!this.triggeredEvents.Contains(type))
            {
                this.triggeredEvents.Add(type);
                return true;
            }
            return false;
        }

        private void RaiseFrameEvent(CharacterAnimationEventType type, int param = 0)
        {
            if (CheckTriggerAllowed(type))
                Dispatcher.Dispatch(new CharacterAnimationEvent(type, this.parent, param));
        }

        /// <summary>
        /// Rebuilds which attack clip is playing from the Animator's parameters. For example,
        /// attackHand true with attackType 2 looks up "-Attack3". The cast requires the runtime
        /// controller to be an AnimatorOverrideController, such as the one
        /// AnimationOverride.SetAnimations installs.
        /// </summary>
        private void AttackAnimationStarted()
        {
            if (CheckTriggerAllowed(CharacterAnimationEventType.AttackAnimationStarted))
            {
                bool attackHand = this.animator.GetBool(CharController.animationHashes.AttackHand);
                int attacktype = this.animator.GetInteger(CharController.animationHashes.AttackType);
                float speedmult = this.animator.GetFloat(CharController.animationHashes.AttackSpeed);

                AnimationClip clip = ((AnimatorOverrideController)this.animator.runtimeAnimatorController)[AnimationOverride.GetAttackClipName(attackHand, attacktype)];
                Dispatcher.Dispatch(new AttackAnimationStartedEvent(clip, speedmult, character));
            }
        }

        /// <summary>
        /// Animation events fire during the Animator update, before LateUpdate, so clearing here
        /// limits each event type to one dispatch per frame.
        /// </summary>
        private void LateUpdate()
        {
            triggeredEvents.Clear();
        }

        public void SetParent(CharController _parent)
        {
            this.parent = _parent;
        }
    }
}
