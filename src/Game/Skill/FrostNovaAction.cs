/*
 * Casts frost nova as an instant skill with the CAST2 animation and a player-only extra effect.
 * DoAction spawns the visual and gathers colliders within maxRange into HitColliders. It deals
 * cold damage to each one that is Hitable and, on a separate activationChance roll, adds a buff
 * lasting baseDuration to characters.
 */
using UnityEngine;
using Game.Core;
using Game.Util;
using Helpers;

namespace Game.Skill
{
    public class FrostNovaAction : SkillActionWithEffectTrigger
    {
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
				GameObject spawnPrefab = Instantiate(Common.Util.ResourceUtil.Load<GameObject>(StringTable.GetString2(81994), false), transform.position, transform.rotation) as GameObject;
				spawnPrefab.transform.parent = transform;
			}
        }
		
        protected override void DoAction()
        {		
            // Unlike frost bite's effect, this visual uses the caster's rotation.
            GameObject projectilePrefab = Instantiate(EffectPrefab, transform.position, transform.rotation) as GameObject;

            TargetHelper.GetTargets(HitColliders, Level.maxRange, transform.position, tag, false);

            foreach (var e in HitColliders)
            {
                var h = e.GetComponent<Hitable>();
				if (h != null)
				{
					bool hasDied = h.TakeDamage(Skill.CalculateDamage(gameObject, Level, DamageType.COLD), null, true);
				}

                // The chance roll is made for every collider, whether or not it took damage.
                if (Common.Util.RandomUtil.Chance(Level.activationChance))
                {
                    var charController = e.GetComponent<CharController>();
					if (charController != null)
						charController.GetBuffController().AddBuff(StringTable.GetString2(67066), new float[] { Level.baseDuration });
                }
            }
        }
    }
}
