/*
 * On-hit buff whose effect adds the given amount to the combatant's mana.
 */
using System;
using Game.Core;

namespace Game.Buff
{
	public class ManaOnHit : OnHitBuff
	{
		public ManaOnHit(params Single[] values) : base("ManaOnHit", values)
		{
		}
		
		public override void OnHitEffect(Single amount, CombatController combat)
		{
			combat.AddMana(amount);
		}
	}
}
