/*
 * Gives the goblin warrior a single GoblinAttack melee attack; base.SetupAttacks runs first, but
 * the array it assigned is then replaced.
 */
using Game.Core.Attacks;

namespace Game.AI {
    public class GoblinWarrior : Orc {
        public GoblinWarrior()
            : base() {
        }

        public override void SetupAttacks() {
            base.SetupAttacks();
            cachedCombatController.Attacks = new BaseAttack[1];
            cachedCombatController.Attacks[0] = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Melee/GoblinAttack");
        }
    }
}
