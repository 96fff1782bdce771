/*
 * Chooses wander points around the target player rather than around the NPC, returning
 * Vector3.zero when no navmesh point is found.
 */
namespace Game.AI
{
	using System;
	using UnityEngine;
	using Common.FiniteStateMachine;
	using Common.ObjectManager;
	using Game.Gameplay;

	public class PhaseShifterWanderState : WanderState
	{
		protected override Vector3 SampleWanderPoint(float wanderDistance)
		{
			var targetPlayer = PlayerExtension.GetPlayerObject(key);

			if (targetPlayer == null)
			{
				return base.SampleWanderPoint(wanderDistance);
			}

			NavMeshHit destinationHit;
			// A random 3D direction scaled to between half of wanderDistance and the full
			// distance; a distance of 7 gives 3.5 to 7.
			Vector3 randomDirection = UnityEngine.Random.insideUnitSphere.normalized * UnityEngine.Random.Range(wanderDistance / 2, wanderDistance);
			if (NavMesh.SamplePosition(targetPlayer.transform.position + randomDirection, out destinationHit, wanderDistance, NavMeshBarrierManager.DefaultMask))
			{
				return destinationHit.position;
			}

			return Vector3.zero;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Treats Vector3.zero as having no target and picks a new one.
			if (wanderTarget == Vector3.zero)
			{
				PickNewWanderTarget();
			}
		}
	}
}
