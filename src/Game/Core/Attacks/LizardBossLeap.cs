using System;
using UnityEngine;

namespace Game.Core.Attacks
{
	/// <summary>
	/// The lizard boss leaps onto the player and crushes the ground where it lands: at the clip's
	/// hit frame it jumps, over leapDuration seconds, to where the player stands, and on landing
	/// everything within damageRange and the cone takes the attack's damage.
	/// </summary>
	[Serializable]
	public class LizardBossLeap : MeleeAttack
	{
		public AnimationCurve leapCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public float leapDuration = 0.6f;

		private bool leaping;
		private float leapStart;

		protected override void OnAttackHit()
		{
			if (leaping)
			{
				return;
			}
			float distance = 0;
			GameObject player = combatController.GetPlayerObject();
			if (player != null)
			{
				Vector3 direction = player.transform.position - transform.position;
				direction.y = 0;
				distance = direction.magnitude;
				if (direction != Vector3.zero)
				{
					transform.rotation = Quaternion.LookRotation(direction);
				}
			}
			charController.StartAttackMovement(leapCurve, distance, leapDuration);
			leaping = true;
			leapStart = Time.time;
		}

		public override void UpdateAttack()
		{
			if (!leaping)
			{
				base.UpdateAttack();
				return;
			}
			if (Time.time >= leapStart + leapDuration)
			{
				leaping = false;
				base.OnAttackHit();
				active = false;
				EndAttack();
			}
		}
	}
}
