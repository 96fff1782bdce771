/*
 * Locks a character's movement and skill use for the duration of a skill. Awake disables both and
 * cancels a player's dash. Movement returns when the animation reports SkillAttackEnded or when
 * ElapsedTime passes MaxDuration, whichever comes first. The component then destroys itself and
 * unregisters its listener.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Buff;
using Game.Core;
using Common.Util;
using Common.EventManagement;
using Game.Gameplay;

namespace Game.Skill
{
    public class SkillDisablesPlayerMovement : MonoBehaviour
    {
        protected CharController Controller;
        protected float ElapsedTime;
        /// <summary>
        /// Fallback lifetime in seconds, so the lock lifts even if the end event never arrives;
        /// subclasses may shorten it.
        /// </summary>
        protected float MaxDuration = 1.5f;
        protected List<Collider> HitColliders = new List<Collider>(10);

        public SkillDisablesPlayerMovement() { }

        protected virtual void Awake()
        {
            Controller = GetComponent<CharController>();
            Controller.RegisterAnimationListener(OnCharacterAnimationEvent);
            DisablePlayerMovement();
        }

        protected void DisablePlayerMovement()
        {
            Controller.DisableMovement();
            Controller.DisableSkillUse();

            PlayerController player = Controller as PlayerController;
            if (player != null)
            {
                player.CancelDash();
            }
        }

        protected void EnablePlayerMovement()
        {
            Controller.EnableMovement();
            Controller.EnableSkillUse();
        }

        protected virtual void Update()
        {
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime > MaxDuration)
            {
                EnablePlayerMovement();
                GameObject.Destroy(this);
            }
        }

        protected virtual void OnCharacterAnimationEvent(CharacterAnimationEvent e)
        {
            // Events naming another character are ignored.
            if (e.character != Controller)
                return;

            if (e.type == CharacterAnimationEventType.SkillAttackEnded)
            {
                EnablePlayerMovement();
                GameObject.Destroy(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (this == null)
                return;
            
            // Removing the listener keeps the controller from calling back into a destroyed
            // component.
            Controller.UnregisterAnimationListener(OnCharacterAnimationEvent);
        }
    }
}
