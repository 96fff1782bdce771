/*
 * Adds 30 to every entry of the bearer's resistance array on apply and takes it away on exit, so a
 * resistance of 10 reads 40 while active. OnExit reuses the controller cached in OnApply, so
 * OnApply must run first.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteGuardian : EliteBuff
	{
		private static float resistanceBonus = 30f;
		private CombatController combatController;

		public EliteGuardian (params float[] args) : base (args)
		{
		}

		public override void OnApply (CharController cc)
		{
			combatController = cc.GetComponent<CombatController> ();
			ModifyResistances (resistanceBonus);
		}

		public override void OnExit(CharController cc)
		{
			ModifyResistances (-resistanceBonus);
		}

		private void ModifyResistances (float amount)
		{
			for (int i = 0; i < combatController.resistances.Length; i++) {
				combatController.resistances [i] = (float)combatController.resistances [i] + amount;
			}
		}
	}
}
