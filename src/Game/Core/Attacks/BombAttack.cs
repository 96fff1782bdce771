/*
 * Throws a single fire bomb at the player, launched from the spawn anchor or, without one, from
 * projectileSpawnPoint in local space.
 */
using System;
using UnityEngine;
using Common.Util;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	[Serializable]
	public class BombAttack : RangedAttack
	{
		public float bombRadius = 1f;

		protected override void OnAttackHit ()
		{
			if (charController != null) {
				if(charController.GetPlayerObject() != null)
				{
					Vector3 playerPos = charController.GetPlayerObject().transform.position;
					Vector3 enemyPos;
					if(charController.projectileSpawnAnchor != null)
					{
						enemyPos = charController.projectileSpawnAnchor.transform.position;
					}
					else{
						enemyPos = transform.TransformPoint(projectileSpawnPoint);
					}
				    Vector3 dir = (playerPos - enemyPos);
				    // The landing distance is clamped to minAttackRange..damageRange; e.g. with a
				    // range of 2..10, a player 15 away gets a target 10 units along the line
				    // toward them.
				    float dist = Mathf.Clamp(dir.magnitude, minAttackRange, damageRange);
					Vector3 spawnPos = enemyPos + dir.normalized*dist;

					bool validSpawnPos = false;
					// Up to 20 random points within 7 units of that target are tried against the
					// nav mesh, and if none has nav mesh within 2 units, no bomb is thrown.
					for(int i=0; i<20; i++)
					{
						Vector3 pos = spawnPos + MathUtil.RandomPointInCircle()*7f;
						NavMeshHit hit;
						if(NavMesh.SamplePosition(pos, out hit, 2f, NavMeshBarrierManager.DefaultMask))
						{
							// The raw random point is kept as the target, not the sampled nav-mesh
							// position.
							spawnPos = pos;
							validSpawnPos = true;
							break;
						}
					}
					if(!validSpawnPos){
						return;
					}

				    Vector3 startPos = enemyPos;
				    GameObject bombObj = (GameObject)GameObject.Instantiate(projectilePrefab, startPos, Quaternion.identity);
				    var bomb = bombObj.GetComponent<ThrownBomb>();
				    bomb.damage = CreateDamage();
					bomb.damage.type = DamageType.FIRE;
				    bomb.damageRadius = bombRadius;
				    bomb.SetTarget(spawnPos);
				}
			}
		}
	}
}
