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
			BaseAttack melee1 = ObjectManagerHub.Instance.Repositories.SpellRepo.Get(2) as BaseAttack;
			BaseAttack melee2 = ObjectManagerHub.Instance.Repositories.SpellRepo.Get(27) as BaseAttack;
            // Spell 2 comes before spell 27; this order is the order of the Attacks array.
            cachedCombatController.Attacks = new BaseAttack[] { melee1, melee2 };
		}
	}
}
