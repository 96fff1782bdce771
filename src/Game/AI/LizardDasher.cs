/*
 * Gives the lizard dasher two attacks, lightning in slot 0 and dash in slot 1; base.SetupAttacks
 * runs first, but the array it assigned is replaced.
 */
using Game.Core.Attacks;

namespace Game.AI
{
	public class LizardDasher : Orc
	{
        public LizardDasher()
            : base() { }

        public override void SetupAttacks()
        {
            base.SetupAttacks();
            cachedCombatController.Attacks = new BaseAttack[2];
            cachedCombatController.Attacks[0] = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardDasher/LightningAttack");
            cachedCombatController.Attacks[1] = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardDasher/DashAttack");
        }
	}
}
