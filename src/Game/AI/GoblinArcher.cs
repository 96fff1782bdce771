using UnityEngine;
using Game.Core.Attacks;

namespace Game.AI {
    public class GoblinArcher : Orc {
        public GoblinArcher()
            : base() {
        }

        /// <summary>
        /// Always use a ranged attack even if NPCInfo has melee
        /// </summary>
        public override void SetupAttacks() {
            RangedAttack atk = (RangedAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Ranged/GoblinArrow");
            // The arrow takes whatever projectilePrefab holds at this point, such as one loaded by
            // SetNPCInfo.
            atk.projectilePrefab = projectilePrefab;

            cachedCombatController.Attacks = new BaseAttack[1];
            cachedCombatController.Attacks[0] = atk;
        }
    }
}
