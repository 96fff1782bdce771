/*
 * Casts hammer of the gods with the CAST1 animation. DoAction spawns the effect prefab at the
 * caster and passes the level's damage, range and duration to its ChainEffect, which takes the
 * caster's tag.
 */
using UnityEngine;
using Game.Core;
using Game.Gameplay;

namespace Game.Skill
{
    public class HammerOfTheGodsAction : SkillActionWithEffectTrigger
    {
        protected override CharacterAnimations AnimationType
		{
			get { return CharacterAnimations.CAST1; }
		}
		
        protected override void DoAction()
        {
            GameObject projectilePrefab = Instantiate(EffectPrefab, transform.position, EffectPrefab.transform.rotation) as GameObject;
            var chainEffect = projectilePrefab.GetComponent<ChainEffect>();
            chainEffect.SetParameters(gameObject, Level.baseDamage, Level.damageRatio, Level.maxRange, Level.baseDuration);
            chainEffect.tag = gameObject.tag;
        }
    }
}
