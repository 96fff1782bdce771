/*
 * Base for skills whose effect fires on an animation trigger; subclasses set IsInstant in Awake
 * before calling base.Awake. Instant skills lock movement and skill use and get the parent's
 * timeout and SkillAttackEnded handling. Non-instant skills only listen for animation events and
 * are destroyed after MaxDuration without touching movement. SetParams starts the animation, the
 * SkillAttackTriggerEffect event calls DoAction, and subclasses spawn their effect there.
 */
using System;
using UnityEngine;
using Game.Buff;
using Game.Core;
using Common.Util;
using Common.EventManagement;
using Game.Gameplay;

namespace Game.Skill
{
    public abstract class SkillActionWithEffectTrigger : SkillDisablesPlayerMovement
    {
        protected GameObject EffectPrefab;
        protected SkillLevel Level;
        protected bool IsInstant;

        protected SkillActionWithEffectTrigger() : base()
        {
            
        }
        
        protected override void Awake()
        {
            if (IsInstant)
                base.Awake();         
            else
            {
                Controller = GetComponent<CharController>();
                Controller.RegisterAnimationListener(OnCharacterAnimationEvent);
            }
        }

        protected override void Update()
        {
            if (IsInstant)
                base.Update();
            else
            {
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime > MaxDuration)
                    GameObject.Destroy(this);
            }
        }

        protected virtual CharacterAnimations AnimationType
        {
            // Each concrete skill that reaches SetParams must override this, since the base getter
            // throws.
            get { throw new NotImplementedException("The base class " + this.GetType().Name + " does not override this method."); }
        }

        public virtual void SetParams(GameObject prefab, SkillLevel skillLevel)
        {
            this.EffectPrefab = prefab;
            this.Level = skillLevel;

            // Without a matching animation no trigger event would arrive, so the effect runs
            // immediately.
            if (Controller.HasAnimation(AnimationType))
                Controller.PlayAnimation(AnimationType, 1f, true);
            else
                this.DoAction();
        }

        protected virtual void DoAction()
        {
            if (IsInstant)
                EnablePlayerMovement();

            GameObject.Destroy(this);
        }

        protected override void OnCharacterAnimationEvent(CharacterAnimationEvent e)
        {
            if (IsInstant)
                base.OnCharacterAnimationEvent(e);

            // The base handler may have destroyed this component on SkillAttackEnded; stop here if
            // Unity already reports it destroyed.
            if (this == null)
                return;
            
            if (e.character != Controller)
                return;

            if (e.type == CharacterAnimationEventType.SkillAttackTriggerEffect)
            {
                // Attack now.
                this.DoAction();
            }
        }
    }
}
