/*
 * Gives the golem two melee attacks, in slots 0 and 1, without calling base.SetupAttacks, so Orc's
 * choice between a ranged and a melee attack never runs.
 */
using Game.Core.Attacks;

namespace Game.AI
{
	public class Golem : Orc
	{
        public Golem()
            : base() { }

        public override void SetupAttacks()
        {
            BaseAttack atk1 = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Melee/GolemAttack");
            BaseAttack atk2 = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Melee/GolemAttack2");
            
            cachedCombatController.Attacks = new BaseAttack[2];
            cachedCombatController.Attacks[0] = atk1;
            cachedCombatController.Attacks[1] = atk2;
        }
		
	}
}
