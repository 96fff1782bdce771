/*
 * Melee attack that stuns the target for stunDuration seconds while the per-attack hit counter is
 * still zero; the counter resets at attack start and rises after each hit.
 */
using Game.Core.Attacks;
using System;

namespace Game.Core.Attacks
{
	[Serializable]
	public class ScorpionBossMelee : MeleeAttack
	{
		private int attackCounter;

		public float stunDuration = 3f;

		protected override void OnAttackStarted()
		{
			base.OnAttackStarted();
			attackCounter = 0;
		}

		protected override void OnAttackHit()
		{
			base.OnAttackHit();
			// The counter is raised after base.OnAttackHit, so any damage that call builds still
			// sees 0 on the first hit.
			attackCounter++;
		}

		protected override Damage CreateDamage(Hitable hitTarget)
		{
			CombatController combatTarget = hitTarget as CombatController;
			// The as-cast gives null for targets that are not CombatControllers, and those take
			// damage without a stun.
			if (attackCounter == 0 && (object)combatTarget != null)
			{
				combatTarget.CharController.Stun(stunDuration);
			}
			return base.CreateDamage(hitTarget);
		}
	}
}
