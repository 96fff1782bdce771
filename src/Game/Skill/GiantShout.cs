/*
 * Casting adds a BestialRoarAction to the caster, hands it null and the skill level, and always
 * reports success.
 */
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;

namespace Game.Skill
{
    public class GiantShout :  SkillEffectBase
    {
        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            BestialRoarAction beastialRoarAction = caster.AddComponent<BestialRoarAction>();
            beastialRoarAction.SetParams(null, level);

            return true;
        }
    }
}
