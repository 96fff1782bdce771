/*
 * Fires up to three frost missiles at distinct targets near the caster, splitting one cold damage
 * roll among them. Targets within maxRange are split into two groups. Objects with an
 * NPCController are picked first, and all others fill any slots left. Each pick is random and is
 * removed from its list, so no target is chosen twice. Each missile spawns four units above the
 * caster, faces its target, is parented to the caster and receives the shared damage, its target,
 * and the level's activation chance and duration. Apply returns false when no target is found.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;
using Game.Util;

namespace Game.Skill
{
    public class FrostMissile :  SkillEffectBase
    {
        private static int MISSILE_COUNT = 3;

        private GameObject frostMissilePrefab;

        public FrostMissile()
        {
            frostMissilePrefab = ResourceUtil.Load<GameObject>("Skills/IceMissile/Effects/FrostMissile", false);
        }

        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            TargetHelper.GetTargets(TargetsInAoe, level.maxRange, caster.transform.position, caster.tag, false);
            if(TargetsInAoe.Count > 0)
            {
                List<GameObject> zombies = new List<GameObject>();
                List<GameObject> others = new List<GameObject>();

                // Each collider lands in exactly one of the two lists, so together they hold every
                // target found.
                foreach (Collider c in TargetsInAoe)
                {
                    if (c.GetComponent<NPCController>() != null)
                    {
                        zombies.Add(c.gameObject);
                    }
                    else
                    {
                        others.Add(c.gameObject);
                    }
                }

                List<GameObject> targetGameObjects = new List<GameObject>();

                // When there are fewer than three candidates, the extra passes pick nothing, and
                // fewer missiles are fired.
                for (int i = 0; i < MISSILE_COUNT; ++i)
                {
                    GameObject current;

                    if (zombies.Count > 0)
                    {
                        current = RandomUtil.GetRandom(zombies);
                        zombies.Remove(current);
                        targetGameObjects.Add(current);
                    }
                    else if (others.Count > 0)
                    {
                        current = RandomUtil.GetRandom(others);
                        others.Remove(current);
                        targetGameObjects.Add(current);
                    }
                }

                Damage damage = Skill.CalculateDamage(caster, level, DamageType.COLD);
                // Dividing by the number of missiles keeps the total damage fixed. A roll of 90
                // with three targets gives each missile 30, while a single target gets all 90. The
                // count is at least one here, because TargetsInAoe was not empty and the first
                // pass always picks a target.
                damage.value /= targetGameObjects.Count;

                foreach (GameObject go in targetGameObjects)
                {
                    // Each missile aims from the caster's position at its target, even though it
                    // spawns four units higher.
                    GameObject missileInstance = GameObject.Instantiate(frostMissilePrefab, caster.transform.position + Vector3.up * 4.0f, Quaternion.LookRotation(go.transform.position - caster.transform.position)) as GameObject;
                    missileInstance.transform.parent = caster.transform;
                    Game.Gameplay.FrostMissile missile = missileInstance.GetComponent<Game.Gameplay.FrostMissile>();

                    missile.SetDamage(damage, 0f);
                    missile.SetTarget(go,caster);
                    missile.SetActivationChance(level.activationChance, level.baseDuration);
                }
                return true;
            }
            return false;
        }
    }
}
