/*
 * Throws poison in two phases. When the attack starts, target points are picked ahead of the
 * attacker and each gets a ground indicator. On hit, one ThrownPoison projectile per surviving
 * indicator is launched from the spawn anchor toward it with poison damage, and that indicator is
 * removed half a second later. Cleanup destroys any indicators still present. Initialize sizes the
 * indicator array from numPoisonObjects, so that value must be set before Initialize runs.
 */
using Common;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Game.Gameplay;
using Game.UI;
using System;
using UnityEngine;

namespace Game.Core.Attacks
{
	[Serializable]
	public class ThrowPoisonAttack : RangedAttack
	{
		public float randomOffsetMaxLength = 5f;

		public float randomOffsetMinLength = 3f;

		public float poisonRadius = 1f;

		public int numPoisonObjects = 1;

		public string impactIndicatorPrefabPath = "Prefabs/Particles/Fire/YellowIndicator";

		private GameObject indicatorPrefab;

		private Transform[] impactIndicators;

		public override void Initialize()
		{
			base.Initialize();
			impactIndicators = new Transform[numPoisonObjects];
			indicatorPrefab = ResourceUtil.Load<GameObject>(impactIndicatorPrefabPath);
		}

		protected override void OnAttackStarted()
		{
			base.OnAttackStarted();
			float num = damageRange;
			if ((bool)combatController.GetPlayerObject())
			{
				// The target distance along forward is capped by the player's distance: with
				// damageRange 10 and the player 6 units away, the centre is 6 units straight
				// ahead, not necessarily toward the player.
				num = Mathf.Min(damageRange, Vector3.Distance(combatController.GetPlayerObject().transform.position, base.transform.position));
			}
			Vector3 vector = base.transform.position + base.transform.forward * num;
			for (int i = 0; i < numPoisonObjects; i++)
			{
				Vector3 vector2 = vector;
				bool flag = false;
				for (int j = 0; j < 5; j++)
				{
					// Offsets fall between randomOffsetMinLength and randomOffsetMaxLength,
					// weighted toward the maximum by the square root.
					Vector3 vector3 = vector + MathUtil.RandomFlatDirection() * Mathf.Lerp(randomOffsetMinLength, randomOffsetMaxLength, Mathf.Pow(UnityEngine.Random.value, 0.5f));
					// The candidate itself is kept rather than the snapped NavMesh point; the
					// sample only checks that the NavMesh lies within 2 units of it.
					if (NavMesh.SamplePosition(vector3, out var _, 2f, NavMeshBarrierManager.DefaultMask))
					{
						vector2 = vector3;
						flag = true;
						break;
					}
				}
				// If all five tries fail, this slot stays empty and no projectile is thrown for it
				// at hit time.
				if (flag)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(indicatorPrefab) as GameObject;
					impactIndicators[i] = gameObject.transform;
					impactIndicators[i].position = vector2;
					impactIndicators[i].localScale = Vector3.one * poisonRadius;
				}
			}
		}

		protected override void OnAttackHit()
		{
			// Projectiles start at the controller's anchor when one exists, otherwise at
			// projectileSpawnPoint taken in the attacker's local space.
			Vector3 vector = ((!charController.projectileSpawnAnchor) ? base.transform.TransformPoint(projectileSpawnPoint) : charController.projectileSpawnAnchor.transform.position);
			for (int i = 0; i < numPoisonObjects; i++)
			{
				Transform transform = impactIndicators[i];
				if (!transform)
				{
					continue;
				}
				GameObject gameObject = projectilePrefab.Spawn(vector, Quaternion.identity);
				ThrownPoison component = gameObject.GetComponent<ThrownPoison>();
				component.SetTarget(transform.transform.position);
				Damage damage = CreateDamage();
				damage.type = DamageType.POISON;
				component.damageTrigger.damage = damage;
				component.Init();
				UnityEngine.Object.Destroy(transform.gameObject, 0.5f);
				// Clearing the slot stops a later hit or OnAttackCleanup from acting on an
				// indicator that is already scheduled for destruction.
				impactIndicators[i] = null;
			}
		}

		protected override void OnAttackCleanup()
		{
			base.OnAttackCleanup();
			for (int i = 0; i < impactIndicators.Length; i++)
			{
				if ((bool)impactIndicators[i])
				{
					GameObject gameObject = impactIndicators[i].gameObject;
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
	}
}
