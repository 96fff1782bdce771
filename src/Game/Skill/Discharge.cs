/*
 * Casting adds the discharge buff to the caster's buff controller, reached through its
 * CharController, using the skill level, and always reports success.
 */
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;

namespace Game.Skill
{
    public class Discharge :  SkillEffectBase
    {
        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            caster.GetComponent<CharController>().GetBuffController().AddBuff(Buff.BuffName.DISCHARGE_BUFF_NAME, level);
            return true;
        }
    }
}
