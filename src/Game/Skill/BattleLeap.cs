/*
 * Casting adds a BattleLeapAction component to the caster, configures it with the skill level, and
 * always reports success.
 */
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;

namespace Game.Skill
{
    public class BattleLeap :  SkillEffectBase
    {
        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            BattleLeapAction battleLeapAction = caster.AddComponent<BattleLeapAction>();
            battleLeapAction.SetParams(level);

            return true;
        }
    }
}
