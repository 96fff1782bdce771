/*
 * Gives this NPC a single ranged Fan attack that uses the projectile prefab Orc loaded from
 * NPCInfo; Orc's base setup is skipped, so the fan is chosen whether or not a projectile was
 * loaded.
 */
using Game.Core.Attacks;

namespace Game.AI
{
	/// <summary>
	/// Ranged test.
	/// </summary>
	public class MultiProjectileFan : Orc
	{
		public MultiProjectileFan()
            : base() { }

        public override void SetupAttacks()
        {
            RangedAttack atk = (RangedAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Ranged/Fan");
            atk.projectilePrefab = projectilePrefab;
            cachedCombatController.Attacks = new BaseAttack[1];
            cachedCombatController.Attacks[0] = atk;
        }
	}
}
