/*
 * Raises the owner's dodge chance by a fixed amount while charges remain. Each OnHit call spends a
 * charge and spawns a dodge effect, and at zero charges dodge drops back to its base value.
 * Incoming damage records the time of the hit. Once no damage has arrived for the cooldown period,
 * the tick restores the bonus and the full charge count. OnApply must run before the other hooks,
 * since it caches the combat controller and the base dodge value.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Util;
using Game.Core;

namespace Game.Buff
{
	public class Camouflage : Passive
	{
		private float increasePerStack;
		private float cdTimeOut;
		private CombatController combatController;
		private float baseCritChance;
		private float timeOfLastHit;
		private int currentStacks;
		private int maxStacks;

		private GameObject effect;

		public Camouflage (params float[] args) : base ("Camouflage_Icon")
		{
			duration = args [0];
			activeDuration = args [0];
			increasePerStack = args [1];
			cdTimeOut = args [2];
			// Constructor args are, in order: duration, dodge bonus, recharge cooldown, then the
			// charge count, which is rounded to an int.
			maxStacks = Mathf.RoundToInt (args [3]);
			currentStacks = maxStacks;
			buffText = "Camouflage";
			effect = ResourceUtil.Load<GameObject> ("fx_Blindingstrike-Dodge", false);
		}
	
		public override void OnApply (CharController cc)
		{
			combatController = cc.GetComponent<CombatController> ();
			baseCritChance = combatController.DodgeChance;
			ApplyDodgeChance ();
		}

		public override void OnTick (CharController cc)
		{
			// Example: with cdTimeOut 3, a hit at time 10 blocks the recharge until time 13, and
			// any later damage pushes that point back again.
			if ((Time.time - timeOfLastHit) >= cdTimeOut) {
				if (currentStacks <= 0) {
					ApplyDodgeChance ();
					ActivateEffect (true);
					currentStacks = maxStacks;
				}
			} 
		}

		protected void ApplyDodgeChance ()
		{
			combatController.DodgeChance = baseCritChance + increasePerStack;
		}

		public override void OnExit(CharController cc)
		{
			combatController.DodgeChance = baseCritChance;
		}

		public override void OnHit (GameObject a, GameObject b, Damage dmg)
		{
			if (currentStacks > 0) {
				var dmgneffect = Object.Instantiate (effect, a.transform.position, a.transform.rotation);
			}
			// Decrements even when already at zero, so the count can go below zero; the tick's <=
			// 0 test still treats that as empty.
			currentStacks--;
			if (currentStacks <= 0) {
				DeactivateEffect ();
				combatController.DodgeChance = baseCritChance;
			}
		}

		public override Damage ModifyIncomingDamage (GameObject a, GameObject b, Damage dmg)
		{
			timeOfLastHit = Time.time;
			return dmg;
		}
	}
}
