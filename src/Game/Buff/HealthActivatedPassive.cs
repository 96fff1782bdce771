/*
 * Base for activated passives that trigger while the owner's health fraction is below a threshold
 * taken from the second constructor value.
 */
using System;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public abstract class HealthActivatedPassive : ActivatedPassive
	{
		public HealthActivatedPassive(String resource, params Single[] values) : base(resource, values)
		{
			HealthThreshold = values[1];
		}
		
		protected CombatController OwnerCombat;
		
		protected Single HealthThreshold;
		
		public override void OnApply(CharController owner)
		{
			base.OnApply(owner);
			OwnerCombat = owner.GetComponent<CombatController>();
		}
		
		/// <summary>
		/// With 30 of 100 hitpoints and a threshold of 0.35, the ratio is 0.3, so the check
		/// succeeds; OnApply must have set OwnerCombat first.
		/// </summary>
		protected override Boolean IsTriggered(CharController owner)
		{
			return OwnerCombat.Hitpoints / OwnerCombat.MaxHitpoints < HealthThreshold;
		}
	}
}
