/*
 * Gives the lizard warrior a single WarCry attack from the NPC attack factory; Orc's
 * ranged-or-melee choice in base.SetupAttacks is not run.
 */
using Game.Core.Attacks;

namespace Game.AI
{
	public class LizardWarrior : Orc
	{
        public LizardWarrior()
            : base() { }

        public override void SetupAttacks()
        {
            BaseAttack atk = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardWarrior/WarCry");
            cachedCombatController.Attacks = new BaseAttack[1];
            cachedCombatController.Attacks[0] = atk;
        }
	}
}
