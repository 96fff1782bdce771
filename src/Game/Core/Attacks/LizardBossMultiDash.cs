using System;
using UnityEngine;

namespace Game.Core.Attacks
{
	/// <summary>
	/// The lizard boss's dash, numDashes times in a row: when one dash ends the boss turns to the
	/// player and dashes again, each dash hitting the player at most once.
	/// </summary>
	[Serializable]
	public class LizardBossMultiDash : DashAttack
	{
		public int numDashes = 3;

		private int dashesLeft;

		protected override void OnAttackStarted()
		{
			base.OnAttackStarted();
			dashesLeft = numDashes - 1;
		}

		protected override void UpdateMovement()
		{
			if (movementActive && dashesLeft > 0 && Time.time > movementStart + movementDuration)
			{
				dashesLeft--;
				GameObject player = combatController.GetPlayerObject();
				if (player != null)
				{
					Vector3 direction = player.transform.position - transform.position;
					direction.y = 0;
					if (direction != Vector3.zero)
					{
						transform.rotation = Quaternion.LookRotation(direction);
					}
				}
				playerHit = false;
				movementStart = Time.time;
				charController.StartAttackMovement(movementCurve, movementDistance, movementDuration);
				return;
			}
			base.UpdateMovement();
		}
	}
}
