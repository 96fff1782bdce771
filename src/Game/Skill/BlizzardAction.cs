/*
 * An instant skill action that plays CAST2, shows a cast effect for players, and spawns a Blizzard
 * effect configured from the skill level.
 */
using UnityEngine;

namespace Game.Skill
{
    public class BlizzardAction : SkillActionWithEffectTrigger
    {
        protected override void Awake()
        {
            // IsInstant is set before base.Awake runs.
            IsInstant = true;
            base.Awake();
        }

        protected void Start()
        {
            if (Controller is Game.Core.PlayerController)
            {
                GameObject lhandVfx = Instantiate(Common.Util.ResourceUtil.Load<GameObject>("Particles/Blizzard/CastVfx", false), transform.position, transform.rotation) as GameObject;
                lhandVfx.transform.parent = transform;
            }
        }
		
		protected override Game.Core.CharacterAnimations AnimationType
		{
			get { return Game.Core.CharacterAnimations.CAST2; }
		}

        protected override void DoAction()
        {
            // The effect prefab is created at the caster's position and rotation and gets damage,
            // range, duration and chance from Level.
            GameObject blizz = Instantiate(EffectPrefab, transform.position, transform.rotation) as GameObject;
            blizz.GetComponent<Game.Gameplay.Blizzard>().SetParameters(
                gameObject, Level.baseDamage, Level.damageRatio, Level.maxRange, Level.baseDuration, Level.activationChance);
            // The blizzard carries the caster's tag.
            blizz.tag = gameObject.tag;
        }
    }
}
