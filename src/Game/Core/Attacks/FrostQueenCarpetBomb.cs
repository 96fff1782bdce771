/*
 * Runs a carpet bomb centred on the player instead of targetCenter. It shakes the camera on hit
 * and drops falling projectiles directly at each point rather than throwing bombs.
 */
using System;
using UnityEngine;
using Common.Util;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	[Serializable]
	public class FrostQueenCarpetBomb : CarpetBombAttack
	{
		public float bombDelayMin;
		public float bombDelayMax;
	
		protected override void SpawnBomb (Vector3 spawnPos)
		{
			// Spawned at the target itself with a random yaw; the falling projectile gets a random
			// delay in bombDelayMin..bombDelayMax.
			GameObject bombObj = (GameObject)GameObject.Instantiate(projectilePrefab, spawnPos, Quaternion.AngleAxis(UnityEngine.Random.value*360, Vector3.up));
			var fallingProjectile = bombObj.GetComponent<FallingProjectile>();
			Damage damage = CreateDamage();
			fallingProjectile.SetParams(damage, spawnPos, UnityEngine.Random.Range(bombDelayMin, bombDelayMax), 0.4f, gameObject, bombRadius);
		}

		protected override void OnAttackHit ()
		{
			if (combatController.GetPlayerObject() == null) {
				return;
			}

			combatController.GetCameraControl().CameraShake (1.2f, 0.3f);

			var playerPos = combatController.GetPlayerObject().transform.position;


			if (charController != null) {
					for (int i=0; i < numBombs; i++) 
					{

						Vector3 spawnPos = playerPos;

						bool validSpawnPos = false;
						for(int j=0; j<4; j++)
						{
							Vector3 pos;
							// The first bomb tries the player's exact position on every attempt,
							// so it lands under the player if there is nav mesh within 2 units;
							// later bombs scatter up to randomOffsetMaxLength.
							if(i == 0){
								pos = spawnPos;
							}
							else{
								pos = spawnPos + MathUtil.RandomPointInCircle()*randomOffsetMaxLength;
							}
							NavMeshHit hit;
							if(NavMesh.SamplePosition(pos, out hit, 2f, NavMeshBarrierManager.DefaultMask))
							{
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
	}
}
