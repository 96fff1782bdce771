/*
 * Gives this Orc variant two attacks from NPC attack factory ids 3 and 30, replacing the combat
 * controller's attack array.
 */
namespace Game.AI
{
	using Game.NPC;
	using Game.Core.Attacks;
	using Common.ObjectManager;
	using Common.Util;

	public class PowerMeleeAttacker : Orc
	{
		public PowerMeleeAttacker()
		{
		}

        public override void SetupAttacks()
        {
			BaseAttack melee = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(3) as BaseAttack;
			BaseAttack meleePower = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(30) as BaseAttack;
			// Sets animationIndex to 1 on the first attack only.
			melee.animationIndex = 1;
            cachedCombatController.Attacks = new BaseAttack[] { melee, meleePower };
		}
	}
}
