/*
 * Ranged attack that, on hit, places numSpawns projectiles in a fan in front of the attacker at
 * spawnDistance. Each position gets a random offset and is snapped to the NavMesh. Each projectile
 * faces the player horizontally, or the attacker's forward if there is no player, and carries
 * damage from CreateDamage. Initialize replaces projectilePrefab with the prefab loaded from
 * projectilePrefabPath.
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
	public class SummonProjectilesAttack : RangedAttack
	{
		public string projectilePrefabPath = "Prefabs/Gameplay/Dust/MudBossDropLocationTwo";

		public int numSpawns = 3;

		public float spawnDistance = 15f;

		public float angleBetweenSpawns = 30f;

		private float randomOffsetMaxLength = 3f;

		private float randomOffsetMinLength;

		public override void Initialize()
		{
			base.Initialize();
			projectilePrefab = ResourceUtil.Load<GameObject>(projectilePrefabPath);
		}

		protected override void OnAttackHit()
		{
			for (int i = 0; i < numSpawns; i++)
			{
				// Example: with numSpawns 3 and angleBetweenSpawns 30, the angles are -45, -15 and
				// 15 degrees from the attacker's forward.
				float angle = (0f - angleBetweenSpawns) * (float)numSpawns / 2f + angleBetweenSpawns * (float)i;
				Vector3 vector = base.transform.position + Quaternion.AngleAxis(angle, Vector3.up) * base.transform.forward * spawnDistance;
				// Up to five offsets are tried per spawn; if none lands within 2 units of the
				// NavMesh, that projectile is not created.
				for (int j = 0; j < 5; j++)
				{
					// Taking the square root of the random value biases offsets toward the
					// maximum: with min 0 and max 3, a value of 0.25 gives 1.5.
					Vector3 vector2 = vector + MathUtil.RandomFlatDirection() * Mathf.Lerp(randomOffsetMinLength, randomOffsetMaxLength, Mathf.Pow(UnityEngine.Random.value, 0.5f));
					if (!NavMesh.SamplePosition(vector2, out NavMeshHit hit, 2f, NavMeshBarrierManager.DefaultMask))
					{
						continue;
					}
					Vector3 forward = base.transform.forward;
					if ((bool)combatController.GetPlayerObject())
					{
						forward = combatController.GetPlayerObject().transform.position - base.transform.position;
						// Zeroing y keeps the rotation level even when the player stands higher or
						// lower.
						forward.y = 0f;
					}
					GameObject gameObject = UnityEngine.Object.Instantiate(projectilePrefab, hit.position, Quaternion.LookRotation(forward, Vector3.up)) as GameObject;
					WhirlwindProjectile component = gameObject.GetComponent<WhirlwindProjectile>();
					Damage damage = CreateDamage();
					component.damageTrigger.damage = damage;
					break;
				}
			}
		}
	}
}
