/*
 * On-hit buff whose effect adds the given amount to the combatant's health.
 */
using System;
using Game.Core;

namespace Game.Buff
{
	public class LifeOnHit : OnHitBuff
	{
		public LifeOnHit(params Single[] values) : base("LifeOnHit", values)
		{
		}
		
		public override void OnHitEffect(Single amount, CombatController combat)
		{
			combat.AddHealth(amount);
		}
	}
}
