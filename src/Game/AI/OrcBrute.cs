/*
 * Gives this Orc variant two attacks built by the NPC attack factory from ids 2 and 27, replacing
 * the combat controller's whole attack array.
 */
namespace Game.AI
{
	using Game.NPC;
	using Game.Core.Attacks;
	using Common.ObjectManager;

	public class OrcBrute : Orc
	{
		public OrcBrute()
		{
		}

        public override void SetupAttacks()
        {
			BaseAttack melee1 = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(2) as BaseAttack;
			BaseAttack melee2 = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(27) as BaseAttack;
            cachedCombatController.Attacks = new BaseAttack[] { melee1, melee2 };
		}
	}
}
