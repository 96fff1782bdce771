/*
 * Casting adds an AdrenalineRushAction component to the caster, hands it null and the skill level,
 * and always reports success.
 */
using UnityEngine;
using Common.Util;
using Game.Core;


namespace Game.Skill
{
    public class AdrenalineRush :  SkillEffectBase
    {
        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            AdrenalineRushAction adrenalineRushAction = caster.AddComponent<AdrenalineRushAction>();
            adrenalineRushAction.SetParams( null, level );

            return true;
        }
    }
}
