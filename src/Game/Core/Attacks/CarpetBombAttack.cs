/*
 * Throws numBombs fire bombs at points scattered around targetCenter. Each point goes through the
 * same range clamp and nav-mesh search, and SpawnBomb then launches the bomb; subclasses may
 * override SpawnBomb to change how a bomb is created. targetCenter is a public field and must be
 * set before the hit.
 */
using System;
using UnityEngine;
using Common.Util;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	[Serializable]
	public class CarpetBombAttack : RangedAttack
	{
		public Vector3 targetCenter;
		public float randomOffsetMaxLength = 7f;
		public float bombRadius = 1f;
		public float bombDamage=1f;
		public int numBombs = 5;

		protected override void OnAttackHit ()
		{
			if (charController != null) {
					// Each bomb gets its own random offset, and a bomb whose four nav-mesh tries
					// all fail is skipped, so fewer than numBombs may land.
					for (int i=0; i < numBombs; i++) 
					{

						Vector3 spawnPos = targetCenter;
						Vector3 playerPos = targetCenter;
						Vector3 enemyPos;
						if(charController.projectileSpawnAnchor != null)
						{
							enemyPos = charController.projectileSpawnAnchor.transform.position;
						}
						else{
							enemyPos = transform.TransformPoint(projectileSpawnPoint);
						}
						Vector3 dir = (playerPos - enemyPos);
						float dist = Mathf.Clamp(dir.magnitude, minAttackRange, damageRange);
						spawnPos = enemyPos + dir.normalized*dist;

						bool validSpawnPos = false;
						for(int j=0; j<4; j++)
						{
							Vector3 pos = spawnPos + MathUtil.RandomPointInCircle()*randomOffsetMaxLength;
							NavMeshHit hit;
							if(NavMesh.SamplePosition(pos, out hit, 2f, NavMeshBarrierManager.DefaultMask))
							{
								// The snapped nav-mesh position becomes the target here.
								spawnPos = hit.position;
								validSpawnPos = true;
								break;
							}
						}
						if(!validSpawnPos){
							continue;
						}
						SpawnBomb(spawnPos);

			}
			}
		}

		/// <summary>
		/// Launches from the anchor or the local projectileSpawnPoint, and sets fire damage and
		/// radius before setting the target.
		/// </summary>
		protected virtual void SpawnBomb(Vector3 spawnPos)
		{
			Vector3 startPos;
			if(charController.projectileSpawnAnchor != null)
			{
				startPos = charController.projectileSpawnAnchor.transform.position;
			}
			else{
				startPos = transform.TransformPoint(projectileSpawnPoint);
			}
			GameObject bombObj = (GameObject)GameObject.Instantiate(projectilePrefab, startPos, Quaternion.identity);
			var bomb = bombObj.GetComponent<ThrownBomb>();
			bomb.damage = CreateDamage ();
			bomb.damage.type = DamageType.FIRE;
			bomb.damageRadius = bombRadius;
			bomb.SetTarget(spawnPos);

		}
	}
}
