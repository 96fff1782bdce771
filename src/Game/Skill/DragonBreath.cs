/*
 * Casts a fire cone in front of the caster. Each cast spawns a visual effect and a lingering
 * GroundAECone at the caster's position and facing. The cone is configured with the level's
 * damage, range and duration. The cast then immediately damages every collider with a Hitable
 * inside an enemy-tagged cone of the same range and angle, and finally adds a DragonBreathAction
 * to the caster. Both prefabs are loaded once in the constructor.
 */
using UnityEngine;

using Common.Util;
using Game.Gameplay;
using Game.Core;
using Game.Util;

namespace Game.Skill
{
    public class DragonBreath :  SkillEffectBase
    {
        /// <summary>
        /// The ground effect and the instant hit test share this one angle, so they cover the same
        /// area.
        /// </summary>
        private static float GroundAngle = 15.0f;

        private GameObject effectPrefab;
        private GameObject groundPrefab;


        public DragonBreath()
        {
            effectPrefab =  ResourceUtil.Load<GameObject>("Skills/DragonBreath/Models/DragonBreath_Effect", false );
            groundPrefab = ResourceUtil.Load<GameObject>("Skills/DragonBreath/Effects/ground_dragonBreath", false );
        }

        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            GameObject.Instantiate( effectPrefab , caster.transform.position , caster.transform.rotation );

            GroundAECone groundAE = (GameObject.Instantiate(groundPrefab, caster.transform.position, caster.transform.rotation) as GameObject).GetComponent<GroundAECone>();
            groundAE.SetParameters(caster, level.baseDamage, level.damageRatio, level.maxRange, GroundAngle, level.baseDuration);
            groundAE.tag = caster.tag;


            // UnitCone fills the inherited TargetsInAoe list, which the loop below reads.
            TargetHelper.UnitCone(TargetsInAoe, level.maxRange, GroundAngle, caster.transform, Constants.ENEMY_TAG);
            foreach(Collider c in TargetsInAoe)
            {
                Hitable hitable = c.GetComponent<Hitable>();
                if(hitable != null)
                {
                    // Damage is calculated separately for each target hit, rather than rolled once
                    // and shared.
                    hitable.TakeDamage(Skill.CalculateDamage(caster, level, DamageType.FIRE), null, true, false);
                }
            }
            DragonBreathAction dragonBreathAction = caster.AddComponent<DragonBreathAction>();
           

           

            return true;
        }
    }
}
