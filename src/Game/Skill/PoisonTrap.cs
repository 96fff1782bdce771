using UnityEngine;
using Game.Core;
using Game.Common.Util;
using Game.Common.Event;
using Game.Common.Info;
using Game.Logic;
using Game.Logic.Actions;
using Game.Logic.Core;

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
            // Set after the base constructor, so this overrides any damage type TrapSkill assigns.
            _damageType = DamageType.POISON;
        }
    }
}
