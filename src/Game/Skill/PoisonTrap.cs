/*
 * Sets up the base trap skill with its effect resource and makes the trap deal poison damage.
 */
using UnityEngine;
using Game.Core;
using Common.Util;

namespace Game.Skill
{
    /// <summary>
    /// 毒魔阵
    /// </summary>
    public class PoisonTrap : TrapSkill
    {
        public PoisonTrap()
            : base("xarrow_c_yj_011")
        {
            damageType = DamageType.POISON;
        }
    }
}
