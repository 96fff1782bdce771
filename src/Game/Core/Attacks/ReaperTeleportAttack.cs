using System;
using UnityEngine;
using Common.Util;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	/// <summary>
	/// The reaper steps through a portal: at the clip's hit frame it vanishes in a portal
	/// (projectilePrefab) and comes out of another teleportDistance from the player, on walkable
	/// ground, facing the player.
	/// </summary>
	[Serializable]
	public class ReaperTeleportAttack : RangedAttack
	{
		public float teleportDistance = 3f;

		protected override void OnAttackHit()
		{
			GameObject player = combatController.GetPlayerObject();
			if (player == null)
			{
				return;
			}
			ShowPortal();
			Vector3 target = player.transform.position + MathUtil.RandomFlatDirection() * teleportDistance;
			NavMeshHit hit;
			if (NavMesh.SamplePosition(target, out hit, 2f, NavMeshBarrierManager.DefaultMask))
			{
				target = hit.position;
			}
			if (charController.Agent != null)
			{
				charController.Agent.Warp(target);
			}
			transform.position = target;
			Vector3 direction = player.transform.position - target;
			direction.y = 0;
			if (direction != Vector3.zero)
			{
				transform.rotation = Quaternion.LookRotation(direction);
			}
			ShowPortal();
		}

		private void ShowPortal()
		{
			if (projectilePrefab != null)
			{
				UnityEngine.Object.Instantiate(projectilePrefab, transform.position, Quaternion.identity);
			}
		}
	}
}
