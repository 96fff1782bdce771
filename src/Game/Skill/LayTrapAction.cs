/*
 * Places a trap for the casting character: the cast animation runs, and on its trigger event the
 * trap prefab is spawned in front of the caster and configured from the skill level. IsInstant
 * stays false, so this skill never locks movement and only listens for animation events.
 */
using Game.Core;
using Game.Gameplay;
using Game.Util;
using UnityEngine;
using Common.EventManagement;
using Common.Util;

namespace Game.Skill
{
    public class LayTrapAction : SkillActionWithEffectTrigger
    {
        protected DamageType TrapDamageType;

        public LayTrapAction()
        {           
        }

        public void SetParams(GameObject prefab, SkillLevel skillLevel, DamageType damageType)
        {
            // Stored before base.SetParams, because that call runs DoAction at once when the
            // controller lacks the animation, and DoAction reads this damage type.
            this.TrapDamageType = damageType;
            base.SetParams(prefab, skillLevel);
        }

        protected override CharacterAnimations AnimationType
        {
            get { return CharacterAnimations.LAY_TRAP; }
        }

        protected void Start()
        {
            if (Controller is PlayerController)
            {
                GameObject castEffect = GameObject.Instantiate(ResourceUtil.Load<GameObject>("Prefabs/GameplayObjects/Casting_earthen", false), transform.position, transform.rotation) as GameObject;
                castEffect.transform.parent = transform;
            }
        }

        protected override void DoAction()
        {
            // Spawned 1.3 units along the caster's facing, so the trap lands just ahead of it.
            GameObject trap = GameObject.Instantiate(EffectPrefab, transform.position + (transform.forward * 1.3f), transform.rotation) as GameObject;
            TrapBase t = trap.GetComponent<TrapBase>();
            t.SetPameters(Level.maxRange, Skill.CalculateDamage(gameObject, this.Level, TrapDamageType), Level.activationChance,
                Level.baseDuration, gameObject);

            base.DoAction();            
        }
    }
}
