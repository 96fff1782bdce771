/*
 * Gives an object a hitpoint pool that incoming damage reduces, spawning a death effect and
 * destroying the object once it reaches zero.
 */
using UnityEngine;

namespace Game.Core {
	public class Destructable : Hitable {

		public GameObject DeathEffect;

		public int Hitpoints = 1;

		public override bool TakeDamage(Damage dmg, GameObject attacker = null, bool playOnHit = true, bool playAttackerWeaponSound = false) {
			
			// Damage is rounded to whole hitpoints, e.g. 0.4 removes nothing and 1.6 removes 2.
			Hitpoints -= Mathf.RoundToInt(dmg.value);

			if(Hitpoints <= 0) {
								
				Die();

				// True tells the caller this hit was fatal.
				return true;
				
			}

			return false;
			
		}
		
		private void Die() {
			
			Object fx = (GameObject)Instantiate(DeathEffect, transform.position, transform.rotation);			
			Destroy(gameObject);
		}

	}
}
