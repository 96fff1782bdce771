using Common.ObjectManager;
using Game.Gameplay;

namespace Game.Util
{
	/// <summary>
	/// A way out of the floor, under the level's object tagged LevelTransitions: the hero walking
	/// into it leaves for its scene behind the loading screen. While enabled it is the exit manager's
	/// active exit.
	/// </summary>
	public class LevelTransition : PlayerSceneTrigger
	{
		void OnEnable()
		{
			ObjectManagerHub.Instance.ExitManager.ActiveExit = this;
		}

		void OnDisable()
		{
			if (ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.ExitManager.ActiveExit == this)
			{
				ObjectManagerHub.Instance.ExitManager.ActiveExit = null;
			}
		}

		/// <summary>
		/// Leaves through this exit at once, as if the hero had walked in; without the loading
		/// screen the scene is loaded straight away.
		/// </summary>
		public void Execute(bool showLoadingScreen)
		{
			if (showLoadingScreen)
			{
				ExecuteTrigger();
			}
			else
			{
				UnityEngine.Application.LoadLevel(scene);
			}
		}
	}
}
