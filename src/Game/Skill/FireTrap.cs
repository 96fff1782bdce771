/*
 * A TrapSkill created under the name "FireTrap", with its damage type set to fire.
 */
using UnityEngine;
using Common.Util;
using Game.Core;

namespace Game.Skill
{
    public class FireTrap : TrapSkill
    {
        public FireTrap() : base("FireTrap")
        {
            damageType = DamageType.FIRE;
        }
    }
}
