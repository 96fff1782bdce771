/*
 * Deals a total amount of damage in equal chunks every half second of fixed time over the buff's
 * duration, starting with an immediate chunk on apply that forces the hit effect. Each chunk can
 * spawn a target effect on the victim and passes no attacker and no direction. Subclasses choose
 * the damage type.
 */
using System;
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public abstract class DamageOverTime : BaseBuff
	{
		static float effectInterval = 0.5f;

		float lastEffect;

		private float dmgPerEffect;
		protected DamageType damageType;
		GameObject targetEffectPrefab;

		public DamageOverTime (string modelEffect, string targetEffect, params float[] values)
		{
			duration = values [1];
			// values[0] is the total damage and values[1] the duration: 10 damage over 2 seconds
			// gives 2 / 0.5 = 4 chunks of 2.5 each.
			dmgPerEffect = (values [0] / (duration / effectInterval));
			if (!String.IsNullOrEmpty (targetEffect)) {
				targetEffectPrefab = Common.Util.ResourceUtil.Load<GameObject> (targetEffect, false);
			}

			if (!String.IsNullOrEmpty (modelEffect)) {
				modelEffectPrefab = Common.Util.ResourceUtil.Load<GameObject> (modelEffect, false);
			}
		}

		public override void OnApply (CharController cc)
		{
			UpdateStats (cc.GetComponent<CombatController> (), true);

		}

		public override void OnTick (CharController cc)
		{
			if (Time.fixedTime - lastEffect > effectInterval) {
				UpdateStats (cc.GetComponent<CombatController> ());
			}
		}

		void UpdateStats (CombatController cbc, bool forceEffect = false)
		{
			lastEffect = Time.fixedTime;
			if (targetEffectPrefab != null) {
				GameObject effect = InstantiatePrefab (targetEffectPrefab, cbc.transform);
			}
			bool success = cbc.TakeDamage (new Damage (dmgPerEffect, 0f, Vector3.zero, false, damageType, false, false), null, forceEffect, false);

		}

	}
}
