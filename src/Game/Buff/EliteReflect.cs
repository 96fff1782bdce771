/*
 * Reflects a tenth of each incoming hit back onto an attacker that has a CombatController, while
 * the holder still takes the full hit.
 */
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class EliteReflect : EliteBuff
	{
		public EliteReflect(params float[] values) : base(values)
		{
			
		}
		
		public override Damage ModifyIncomingDamage(GameObject target, GameObject attacker, Damage damage)
		{
			if (attacker != null)
			{
				var attackerCombat = attacker.GetComponent<CombatController>();
				if (attackerCombat != null)
				{
					// The reflected hit is a copy, so scaling it leaves the returned damage
					// unchanged; for example, 50 incoming sends 5 back.
					var reflected = new Damage(damage);
					reflected.value *= 0.1f;
					attackerCombat.TakeDamage(reflected, attacker, true, false);
				}
			}
			return damage;
		}
	}
}
