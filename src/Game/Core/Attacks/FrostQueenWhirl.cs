/*
 * Runs a whirl that resets playerHit hitInterval seconds after it turns true, and ends by
 * animation trigger once its movement time passes.
 */
using System;
using UnityEngine;
using Game.Gameplay;
using Common.Util;

namespace Game.Core.Attacks
{
	[Serializable]
	public class FrostQueenWhirl : WhirlAttack
	{
		bool attackEnded;
		float lastHitTime;
		float hitInterval = 0.2f;

		public override bool TryStart ()
		{
			attackEnded = false;
			lastHitTime = 0;
			return base.TryStart ();
		}

		public override void UpdateAttack ()
		{
			if (movementActive) {
				if(Time.time > movementStart + movementDuration)
				{
					attackEnded = true;
					charController.Animator.SetTrigger(CharController.animationHashes.EndAttack);
				}
			}
			bool oldPlayerHit = playerHit;
			base.UpdateAttack ();
			if (playerHit && !oldPlayerHit) {
				lastHitTime = Time.time;
			}
			// With 0.2 seconds, a hit at time 3.0 keeps playerHit set until 3.2.
			if (Time.time >= lastHitTime + hitInterval) {
				playerHit = false;
			}
		}

		protected override void OnAttackHit ()
		{
			// Ignores hits that arrive after the end trigger has fired.
			if (attackEnded) {
				return;
			}
			base.OnAttackHit ();
		}
	}
}
