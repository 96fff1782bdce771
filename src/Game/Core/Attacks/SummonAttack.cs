/*
 * Summons copies of an enemy prefab around a point in the attacker's local space, each at
 * spawnDistance in a random flat direction, snapped to the NavMesh. Each summon gets a smoke
 * effect and is tracked in a list. UpdateAttack drops destroyed summons from that list, and
 * IsInCone uses the live count and a lifetime total to decide whether the attack may be used.
 */
using Common;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Game.Gameplay;
using Game.NPC;
using Game.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Core.Attacks
{
	[Serializable]
	public class SummonAttack : BaseAttack
	{
		public string summonedEnemy = "Prefabs/NPC/Enemies/Spiders/BabySpider";

		public float spawnDistance = 5f;

		public int numEnemiesPerSummon = 1;

		public int maxNumEnemiesAtOnce = 3;

		public int maxNumEnemiesTotal = 5;

		public float maxSpawnRange = 10f;

		public Vector3 summonCenter = Vector3.zero;

		private List<GameObject> spawnedEnemies = new List<GameObject>();

		private GameObject effectPrefab;

		private int spawnedEnemiesTotal;

		public override void Initialize()
		{
			base.Initialize();
			effectPrefab = ResourceUtil.Load<GameObject>("Prefabs/NPC/Bosses/SpiderBossIntroSmoke");
		}

		protected override void OnAttackHit()
		{
			// summonCenter is in local space, so it follows the attacker's position and rotation.
			Vector3 vector = base.transform.TransformPoint(summonCenter);
			Quaternion rotation = base.transform.rotation;
			for (int i = 0; i < numEnemiesPerSummon; i++)
			{
				Vector3 vector2 = Vector3.zero;
				// Up to 10 random points on the spawnDistance ring are tried, and each is snapped
				// to the NavMesh within 2 units.
				for (int j = 0; j < 10; j++)
				{
					Vector3 vector3 = vector + MathUtil.RandomFlatDirection() * spawnDistance;
					if (NavMesh.SamplePosition(vector3, out NavMeshHit hit, 2f, NavMeshBarrierManager.DefaultMask))
					{
						vector2 = hit.position;
						break;
					}
				}
				// Vector3.zero marks that no sample succeeded; in that case this enemy is skipped
				// and not counted toward either limit.
				if (vector2 != Vector3.zero)
				{
					GameObject gameObject = (GameObject)ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(summonedEnemy);
					gameObject.transform.position = vector2;
					gameObject.transform.rotation = rotation;
					// The effect instance is not kept, so its lifetime is left to the effect
					// prefab.
					UnityEngine.Object obj = UnityEngine.Object.Instantiate(effectPrefab, gameObject.transform.position, Quaternion.identity);
					NPCModelInfo nPCModelInfo = gameObject.GetComponent<NPCModelInfo>();
					nPCModelInfo.AttachNavMeshAgentAndDestroy();
					spawnedEnemiesTotal++;
					spawnedEnemies.Add(gameObject);
				}
			}
		}

		public override void UpdateAttack()
		{
			base.UpdateAttack();
			for (int i = 0; i < spawnedEnemies.Count; i++)
			{
				if ((bool)spawnedEnemies[i])
				{
					continue;
				}
				spawnedEnemies.RemoveAt(i);
				// Stepping back after RemoveAt makes the element that shifted into slot i get
				// checked on the next pass.
				i--;
			}
		}

		public override bool IsInCone(Collider attackTarget)
		{
			// Example: with maxNumEnemiesAtOnce 3 and maxNumEnemiesTotal 5, two alive and four
			// ever spawned returns true. The check runs before a summon, so numEnemiesPerSummon
			// above 1 can push the counts past both caps.
			if (spawnedEnemies.Count < maxNumEnemiesAtOnce)
			{
				return spawnedEnemiesTotal < maxNumEnemiesTotal;
			}
			return false;
		}
	}
}
