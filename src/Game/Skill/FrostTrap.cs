/*
 * A TrapSkill built from the frost trap prefab path whose damage type is set to cold.
 */
using Game.Core;

namespace Game.Skill
{
    public class FrostTrap : TrapSkill
    {
        public FrostTrap() : base("Prefabs/Effect/frostTrap")
        {
            this.damageType = DamageType.COLD;
        }
    }
}
