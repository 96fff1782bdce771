/*
 * Elite aura like the others, but on apply it reparents its model effect under a named child of
 * the bearer's model, so the effect follows that part.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraGuardian : Aura
	{
		public EliteAuraGuardian (params float[] args) : base (Helpers.StringTable.GetString2 (66406), Helpers.StringTable.GetString2 (66433), 10f)
		{
		}

		public override void OnApply (CharController cc)
		{
			modelEffect.transform.parent = cc.GetModel ().transform.Find (Helpers.StringTable.GetString2 (55377));
		}
	}
}
