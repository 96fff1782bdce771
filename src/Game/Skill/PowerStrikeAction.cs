/*
 * Performs a melee strike that locks movement, spawns an effect, and after a 0.05-second delay
 * damages nearby living units. Units with other tags whose TakeDamage returns false are knocked
 * back. The component outlives DoAction and is removed by the SkillAttackEnded event or the base
 * timeout.
 */
using Common.EventManagement;
using Common.Util;
using Game.Core;
using Game.Gameplay;
using Game.Util;
using System;
using UnityEngine;

namespace Game.Skill
{
    public class PowerStrikeAction : SkillActionWithEffectTrigger
    {
        protected float PushBackDistance = 5.0f;

        public PowerStrikeAction() : base()
        {
        }

        protected override void Awake()
        {
            IsInstant = true;
            base.Awake();
        }

        protected void Start()
        {
            if (Controller is PlayerController)
            {
                GameObject castEffect = GameObject.Instantiate(ResourceUtil.Load<GameObject>("Prefabs/GameplayObjects/Cast_arms_back", false), transform.position, transform.rotation) as GameObject;
                castEffect.transform.parent = transform;
            }
        }

        public void SetParams(GameObject prefab, SkillLevel skillLevel, float pushBack)
        {
            this.PushBackDistance = pushBack;
            base.SetParams(prefab, skillLevel);
        }

        protected override CharacterAnimations AnimationType
        {
            get { return CharacterAnimations.POWERSTRIKE; }
        }

        protected override void DoAction()
        {
            UnityEngine.Object.Instantiate(EffectPrefab, this.transform.position, this.transform.rotation);            
            // The hit runs later through Invoker, so the component may be destroyed before it
            // fires; ApplyMainEffect checks for that first.
            Invoker.Invoke(new Action(ApplyMainEffect), .05f);
        }

        private void ApplyMainEffect()
        {
            if (this == null)
                return;

            TargetHelper.CollectLivingUnitsInRadius(HitColliders, Level.maxRange, 60.0f, transform, Game.Buff.ParticleName.bloodSmall);

            foreach (Collider target in HitColliders)
            {
                // Skips units sharing the caster's tag.
                if (target.tag != transform.tag)
                {
                    if (!target.GetComponent<Hitable>().TakeDamage(Skill.CalculateDamage(gameObject, Level, DamageType.PHYSICAL), null, true, false))
                    {
                        Knockup knockback = target.gameObject.AddComponent<Knockup>();
                        knockback.SetHeight(3f);
                        // Landing point lies PushBackDistance beyond the target along the
                        // caster-to-target direction: caster at the origin, target at (2,0,0) and
                        // distance 5 give (7,0,0).
                        knockback.SetTarget(target.transform.position + ((target.transform.position - transform.position).normalized * PushBackDistance));
                    }
                }
            }
        }
    }
}
