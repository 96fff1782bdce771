/*
 * Casts a meteor strike. IsInstant locks movement, and when the cast animation signals its trigger
 * event, a strike object is spawned at the caster and handed the level's damage, ratio, range,
 * duration and chance values.
 */
using Common.Util;
using Game.Core;
using Game.Gameplay;
using Game.Util;
using UnityEngine;


namespace Game.Skill
{
    public class MeteorStrikeAction : SkillActionWithEffectTrigger
    {
        public MeteorStrikeAction() : base()
        {
        }

        protected override void Awake()
        {
            IsInstant = true;
            base.Awake();
        }

        protected override CharacterAnimations AnimationType
        {
            get { return CharacterAnimations.CAST2; }
        }

        protected void Start()
        {
            if (Controller is PlayerController)
            {
                GameObject castEffect = GameObject.Instantiate(ResourceUtil.Load<GameObject>("Prefabs/GameplayObjects/Casting_generic_arms_up", false), transform.position, transform.rotation) as GameObject;
                castEffect.transform.parent = transform;
            }
        }

        protected override void DoAction()
        {
            // DoAction does not call base.DoAction, so this component stays alive until the
            // SkillAttackEnded event or the 1.5-second timeout re-enables movement and destroys
            // it.
            GameObject meteorStrikeObject = GameObject.Instantiate(EffectPrefab, transform.position, transform.rotation) as GameObject;
            meteorStrikeObject.GetComponent<Gameplay.MeteorStrike>().
                SetParameters(gameObject, Level.baseDamage, Level.damageRatio, Level.maxRange, Level.baseDuration, Level.activationChance);
            // Copies the caster's tag onto the strike, the same tag the other skills compare
            // against target tags.
            meteorStrikeObject.tag = gameObject.tag;
        }
    }
}
