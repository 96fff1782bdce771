/*
 * Gives the mauler two attacks, CruelSwing in slot 0 and MaulAttack in slot 1; base.SetupAttacks
 * runs first, and the array it assigned is replaced.
 */
using Game.Core.Attacks;

namespace Game.AI
{
	public class Mauler : Orc
	{
        public Mauler()
            : base() { }

        public override void SetupAttacks()
        {
            base.SetupAttacks();
            cachedCombatController.Attacks = new BaseAttack[2];
            cachedCombatController.Attacks[0] = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Mauler/CruelSwing");
            cachedCombatController.Attacks[1] = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Mauler/MaulAttack");
        }
	}
}
