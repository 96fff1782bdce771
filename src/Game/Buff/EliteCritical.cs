/*
 * Adds 0.2 to the bearer's crit chance on apply and subtracts it on exit, so a chance of 0.1 reads
 * 0.3 while active and returns to 0.1 afterwards. Both steps skip bearers that have no combat
 * controller.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteCritical : EliteBuff
	{
		private static float critBonus = 0.2f;

		public EliteCritical (params float[] args) : base (args)
		{
		}

		public override void OnApply (CharController cc)
		{
			CombatController cbc = cc.GetComponent<CombatController> ();
			if (cbc != null) {
				cbc.CritChance = (float)cbc.CritChance + critBonus;
			}
		}

		public override void OnExit(CharController cc)
		{
			CombatController cbc = cc.GetComponent<CombatController> ();
			if (cbc != null) {
				cbc.CritChance = (float)cbc.CritChance - critBonus;
			}
		}
	}
}
