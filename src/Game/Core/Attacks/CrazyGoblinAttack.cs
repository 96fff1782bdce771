/*
 * Runs a self-destruct attack. On hit it deals fire damage to the player if they are within
 * damageRange, spawns an explosion and kills its own character whether or not the player was in
 * range; with no player controller, nothing happens.
 */
using System;
using UnityEngine;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	[Serializable]
	public class CrazyGoblinAttack : BaseAttack
	{
		public GameObject explosionPrefab;
		
		protected override void OnAttackHit ()
		{
			var playerCombatController = combatController.GetPlayerCombatController();
			if(playerCombatController != null) {
				float distance = Vector3.Distance(transform.position, playerCombatController.transform.position);
				if (distance <= damageRange) {

					// The damage bounds come from the controller's current attack.
					var minDamage = combatController.CurrentAttack.minAttackDamage;
					var maxDamage = combatController.CurrentAttack.maxAttackDamage;

					var value = UnityEngine.Random.Range(minDamage, maxDamage);
					// The damage roll is normalized to 0..1 within its bounds, e.g. 15 in 10..20
					// gives 0.5, and is passed as the Damage's second argument.
					var direction = (value - minDamage)/(maxDamage - minDamage);

					bool killed = playerCombatController.TakeDamage(new Damage(value, direction, Vector3.zero, false, DamageType.FIRE));
				}

				GameObject.Instantiate(explosionPrefab, transform.position, Quaternion.identity);

				charController.Die();
			}
		}

		public override void UpdateAttack ()
		{

		}

		/// <summary>
		/// The cone check reduces to the plain range check, so facing does not matter.
		/// </summary>
		public override bool IsInCone (Collider collider)
		{
			return IsInRange(collider);
		}
	}
}
