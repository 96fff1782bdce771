using UnityEngine;
using Game.Util;

namespace Game.Gameplay
{
	/// <summary>
	/// A gate of an encounter room: while blocked its colliders stop the characters; barrierColor
	/// colours its glow.
	/// </summary>
	public class NavMeshBarrier : MonoBehaviour
	{
		public MaterialInstanceColor barrierColor;

		private bool blocked;

		public bool IsBlocked
		{
			get { return blocked; }
		}

		public void SetBlocked(bool value)
		{
			blocked = value;
			foreach (Collider barrierCollider in GetComponentsInChildren<Collider>(true))
			{
				barrierCollider.enabled = value;
			}
		}

		/// <summary>Opens the barrier again (the room is left or reset).</summary>
		public void ResetNavmesh()
		{
			NavMeshBarrierManager.GetInstance().SetNavmeshBlocked(this, false);
		}
	}
}
