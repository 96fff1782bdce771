/*
 * Absorbs incoming damage by spending the owner's mana, playing a particle on the owner whenever
 * mana is spent.
 */
using System;
using Common.Util;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class ManaShield : Passive
	{
		public ManaShield(params Single[] values) : base("ManaShield")
		{
			duration = values[0];
			_particle = ResourceUtil.Load<GameObject>("ManaShield", false);
		}
		
		private GameObject _particle;
		
		private CombatController _combat;
		
		public override void OnApply(CharController owner)
		{
			base.OnApply(owner);
			_combat = owner.GetComponent<CombatController>();
			ActivateEffect(false);
		}
		
		public override Damage ModifyIncomingDamage(GameObject owner, GameObject attacker, Damage damage)
		{
			// Enough mana cancels the hit fully: 20 mana against 12 damage leaves 8 mana and 0
			// damage.
			if (_combat.Mana >= damage.value)
			{
				var combat = _combat;
				combat.Mana = combat.Mana - damage.value;
				damage.value = 0.0f;
				InstantiatePrefab(_particle, owner.transform);
			}
			else if (_combat.Mana > 0.8f)
			{
				damage.value -= _combat.Mana;
				_combat.Mana = 0.0f;
				InstantiatePrefab(_particle, owner.transform);
			}
			return damage;
		}
	}
}
