/*
 * Casting adds the "ExplosiveShield" buff to the caster's buff controller, reached through its
 * CharController, using the skill level, and always reports success.
 */
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;

namespace Game.Skill
{
    public class ExplosiveShield :  SkillEffectBase
    {
        public override bool Apply( SkillLevel level , GameObject caster ) 
        {
            caster.GetComponent<CharController>().GetBuffController().AddBuff("ExplosiveShield", level);

            return true;
        }
    }
}
