/*
 * Casts holy aura as an instant skill with the CAST1 animation, attaching an extra effect for
 * player casters. DoAction spawns the aura prefab at the caster with the prefab's own rotation. It
 * then gives its HolyAura the level's damage, ratio, range, duration and activation chance, plus
 * the caster's tag.
 */
using UnityEngine;
using Game.Core;
using Game.Gameplay;
using Helpers;

namespace Game.Skill
{
    public class HolyAuraAction : SkillActionWithEffectTrigger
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
				GameObject spawnPrefab = Instantiate(Common.Util.ResourceUtil.Load<GameObject>(StringTable.GetString2(82063), false), transform.position, transform.rotation) as GameObject;
				spawnPrefab.transform.parent = transform;
			}
        }
		
		protected override CharacterAnimations AnimationType
		{
			get { return CharacterAnimations.CAST1; }
		}

        protected override void DoAction()
        {
            GameObject projectilePrefab = Instantiate(EffectPrefab, transform.position, EffectPrefab.transform.rotation) as GameObject;
            var holyAura = projectilePrefab.GetComponent<Gameplay.HolyAura>();
            holyAura.SetParameters(gameObject, Level.baseDamage, Level.damageRatio, Level.maxRange, Level.baseDuration, Level.activationChance);
            holyAura.tag = gameObject.tag;
        }
    }
}
