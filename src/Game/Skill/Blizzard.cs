/*
 * Each cast adds a BlizzardAction to the caster and configures it with the blizzard effect prefab
 * and the skill level.
 */
using UnityEngine;
using Common.Util;
using Game.Core;

namespace Game.Skill
{
    public class Blizzard :  SkillEffectBase
    {
        private GameObject blizzardPrefab;

        public Blizzard()
        {
            // The prefab is loaded once per Blizzard instance and reused for every cast.
            blizzardPrefab = ResourceUtil.Load<GameObject>("Effects/skill_effect_blizzard", false);
        }

        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            BlizzardAction blizzardAction = caster.AddComponent<BlizzardAction>();
            blizzardAction.SetParams(blizzardPrefab, level);
            
            return true;
        }
    }
}
