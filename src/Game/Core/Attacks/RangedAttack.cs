using System;
using UnityEngine;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	/// <summary>
	/// A shot: when the clip's hit frame comes, a missile of projectilePrefab leaves the character's
	/// projectile anchor (else projectileSpawnPoint, local to the character) along its forward
	/// direction, carrying the attack's damage.
	/// </summary>
	[Serializable]
	public class RangedAttack : BaseAttack
	{
		public GameObject projectilePrefab;
		public Vector3 projectileSpawnPoint;

		public Vector3 ProjectileSpawnPoint
		{
			get { return projectileSpawnPoint; }
			set { projectileSpawnPoint = value; }
		}

		protected override void OnAttackHit()
		{
			if (projectilePrefab == null)
			{
				return;
			}
			Vector3 start = (charController != null && charController.projectileSpawnAnchor != null) ?
				charController.projectileSpawnAnchor.transform.position : transform.TransformPoint(projectileSpawnPoint);
			GameObject projectile = projectilePrefab.Spawn(start, transform.rotation);
			Missile missile = projectile.GetComponent<Missile>();
			if (missile != null)
			{
				Damage damage = CreateDamage();
				damage.direction = transform.forward;
				missile.Init();
				missile.SetDamage(damage, pushBackStrength);
				missile.SetTarget(null, gameObject);
			}
		}
	}
}
