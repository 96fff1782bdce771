/*
 * Casts frost bite as an instant skill with the CAST1 animation, giving player casters an extra
 * attached effect. When the base class triggers DoAction, an effect prefab is spawned at the
 * caster and given the level's damage, ratio, range and duration.
 */
using UnityEngine;
using Game.Core;
using Game.Gameplay;
using Helpers;

namespace Game.Skill
{
    public class FrostBiteAction : SkillActionWithEffectTrigger
    {
        protected override void Awake()
        {
            IsInstant = true;
            base.Awake();
        }
		
        protected void Start()
        {
			if (Controller is PlayerController)
			{
				GameObject spawnPrefab = Instantiate(Common.Util.ResourceUtil.Load<GameObject>(StringTable.GetString2(81925), false), transform.position, transform.rotation) as GameObject;
				spawnPrefab.transform.parent = transform;
			}
		}
		
		protected override CharacterAnimations AnimationType
		{
			get { return CharacterAnimations.CAST1; }
		}
		
        protected override void DoAction()
        {
            // The effect keeps the prefab's own rotation rather than the caster's facing, and
            // takes the caster's tag below.
            GameObject projectilePrefab = Instantiate(EffectPrefab, transform.position, EffectPrefab.transform.rotation) as GameObject;
            var frostBite = projectilePrefab.GetComponent<Gameplay.FrostBite>(); 
            frostBite.SetParameters(gameObject, Level.baseDamage, Level.damageRatio, Level.maxRange, Level.baseDuration);
            frostBite.tag = gameObject.tag;
        }
    }
}
