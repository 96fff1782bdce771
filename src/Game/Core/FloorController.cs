using Common.ObjectManager;
using UnityEngine;

namespace Game.Core
{
	/// <summary>
	/// A floor's rules for the player, on the floor's scene object; it is the floor manager's
	/// current floor while it is enabled.
	/// </summary>
	public class FloorController : MonoBehaviour
	{
		public bool skillUseAllowed = true;

		public bool IsSkillUseAllowed()
		{
			return skillUseAllowed;
		}

		void OnEnable()
		{
			ObjectManagerHub.Instance.FloorManager.FloorController = this;
		}

		void OnDisable()
		{
			if (ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.FloorManager.FloorController == this)
			{
				ObjectManagerHub.Instance.FloorManager.FloorController = null;
			}
		}
	}
}
