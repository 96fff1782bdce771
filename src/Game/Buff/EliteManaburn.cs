/*
 * Each time the bearer deals damage, drains mana from b equal to a tenth of the damage value, so
 * 50 damage removes 5 mana; the damage itself passes through unchanged.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteManaburn : EliteBuff
	{
		private static float manaBurnFactor = 0.1f;

		public EliteManaburn (params float[] args) : base (args)
		{
		}

		public override Damage OnDealDamage (GameObject a, GameObject b, Damage dmg)
		{
			CombatController cbc = b.GetComponent<CombatController> ();
			if (cbc != null) {
				cbc.RemoveMana (dmg.value * manaBurnFactor);
			}
			return dmg;
		}
	}
}
