/*
 * Runs a line attack. When it starts, a square indicator is parented at spawnPoint in front of the
 * character, sized to spacing times numProjectiles. When it hits, the indicator is recycled and
 * the start point and facing are frozen. UpdateAttack then releases icicles along that line,
 * spawnInterval seconds and spacing units apart, each snapped to the nav mesh.
 */
using System;
using UnityEngine;
using Game.Gameplay;
using Common.Util;

namespace Game.Core.Attacks
{
	[Serializable]
	public class FrostQueenMelee : MeleeAttack
	{
		Vector3 spawnStart;
		Vector3 spawnDirection;

		public int numProjectiles = 8;
		public float spacing = 2.5f;
		public float randomOffset = 0.3f;
		public Vector3 spawnPoint = new Vector3(1.2f, 0f, 5f);
		public float spawnInterval = 0.05f;

		public string projectilePrefabPath = "Characters/FrostQueen/FrostQueenIcicle";
		public string impactIndicatorPrefabPath = "Misc/ImpactIndicatorSquare";

		GameObject indicatorPrefab;
		GameObject indicator;
		GameObject projectilePrefab;

		float spawnCounter;
		bool spawnStarted;

		public override void Initialize ()
		{
			base.Initialize ();
			projectilePrefab = ResourceUtil.Load<GameObject>(projectilePrefabPath);
			indicatorPrefab = ResourceUtil.Load<GameObject>(impactIndicatorPrefabPath);
		}

		protected override void OnAttackStarted ()
		{
			base.OnAttackStarted ();
			if (indicator == null) 
			{
				indicator = indicatorPrefab.Spawn(transform.position, transform.rotation);
				indicator.transform.parent = transform;
				indicator.transform.localScale = Vector3.one;
				indicator.transform.localPosition = spawnPoint;
				indicator.GetComponent<ImpactIndicatorSquare>().SetRange(charController.Agent.radius, spacing*numProjectiles);
			}
			spawnCounter = 0;
			spawnStarted = false;
		}

		protected override void OnAttackHit ()
		{
			if (gameObject == null) {
				return;
			}

			// Relies on OnAttackStarted having spawned the indicator.
			indicator.Recycle();
			indicator = null;

			spawnStarted = true;
			// Captured once, so the line does not follow the character as it turns during the
			// volley.
			spawnStart = transform.TransformPoint(spawnPoint);
			spawnDirection = transform.forward;
			base.OnAttackHit ();
		}

		public override void UpdateAttack ()
		{
			base.UpdateAttack ();

			if (!spawnStarted || gameObject == null) {
				return;
			}

			float lastSpawnCounter = spawnCounter;
			spawnCounter += Time.deltaTime;

			for (int i=0; i<numProjectiles; i++) 
			{
				float spawnTime = i*spawnInterval;
				// An icicle fires when the counter crosses its time this frame; e.g. with 0.05
				// intervals, a 0.12-second first frame releases icicles 0, 1 and 2 together.
				if(spawnCounter > spawnTime && lastSpawnCounter <= spawnTime)
				{
				    Vector3 spawnPos = spawnStart + spawnDirection*i*spacing + MathUtil.RandomPointInCircle()*randomOffset;

					NavMeshHit hit;
					if(NavMesh.SamplePosition(spawnPos, out hit, 1f, NavMeshBarrierManager.DefaultMask))
					{
					    GameObject icicle = (GameObject)GameObject.Instantiate(projectilePrefab, hit.position, Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up));
					}
					else{
						// The first point off the nav mesh stops the whole volley, so later
						// icicles are not spawned past a gap.
						spawnStarted = false;
						break;
					}
				}
			}


		}

	}
}
