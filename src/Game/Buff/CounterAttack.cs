/*
 * With probability chance on each OnHit call, strikes back at b. It spawns the dodge effect
 * parented to b and makes b's combat controller take damage from the owner's current attack, with
 * a as the source. Args are duration, then chance. OnApply must run first to cache the owner's
 * combat controller; without it, no counter happens.
 */
using UnityEngine;
using Common.Util;
using Game.Core;
using Game.Util;

namespace Game.Buff
{
	public class CounterAttack : Passive
	{
		private float chance;
		private GameObject effect;
		private CombatController aCombatController;

		public CounterAttack (params float[] args)
		{
			duration = args [0];
			chance = args [1];
			buffText = "CounterAttack";
			effect = ResourceUtil.Load<GameObject> ("fx_Blindingstrike-Dodge", false);
		}

		public override void OnApply (CharController cc)
		{
			aCombatController = cc.GetComponent<CombatController> ();
		}


		public override void OnHit (GameObject a, GameObject b, Damage dmg)
		{
			if (b == null || a == null || dmg == null) {
				return;
			}
			if (RandomUtil.Chance(chance)) {
				CombatController bCombatController = b.GetComponent<CombatController> ();
				if (aCombatController != null) {
					if (bCombatController != null) {
						GameObject effectObject = GameObject.Instantiate (effect, b.transform.position, b.transform.rotation) as GameObject;
						effectObject.transform.parent = b.transform;
						if (aCombatController.CurrentAttack != null) {
							// The counter's damage comes from the owner's current attack, not from
							// dmg; if there is no current attack, the effect still plays but no
							// damage is dealt.
							var success = bCombatController.TakeDamage (aCombatController.CurrentAttack.CreateDamage (), a, true, false);
						}
					}
				}
			}
		}
	

	}
}
