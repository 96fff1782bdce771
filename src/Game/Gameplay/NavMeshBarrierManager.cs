using System.Collections.Generic;

namespace Game.Gameplay
{
	/// <summary>
	/// The floor's barriers that are closed, and the navmesh area mask the gameplay samples
	/// positions with. One instance; a new floor starts with none closed.
	/// </summary>
	public class NavMeshBarrierManager
	{
		/// <summary>The walkable areas of the navmesh (all of them).</summary>
		public const int DefaultMask = -1;

		private static NavMeshBarrierManager instance;

		private readonly List<NavMeshBarrier> blocked = new List<NavMeshBarrier>();

		public static NavMeshBarrierManager GetInstance()
		{
			if (instance == null)
			{
				instance = new NavMeshBarrierManager();
			}
			return instance;
		}

		public void SetNavmeshBlocked(NavMeshBarrier barrier, bool isBlocked)
		{
			barrier.SetBlocked(isBlocked);
			if (isBlocked)
			{
				if (!blocked.Contains(barrier))
				{
					blocked.Add(barrier);
				}
			}
			else
			{
				blocked.Remove(barrier);
			}
		}

		/// <summary>Forgets every barrier (the floor is left); the barriers stay as they are.</summary>
		public void UnregisterAll()
		{
			blocked.Clear();
		}
	}
}
