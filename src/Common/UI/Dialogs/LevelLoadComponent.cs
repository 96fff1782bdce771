using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// On the loading screen: once the next level has loaded, hides the screen if autoHide is set
	/// (LoadingScreenModes clears it for the login tutorial, which hides the screen itself).
	/// </summary>
	public class LevelLoadComponent : MonoBehaviour
	{
		public bool autoHide = true;

		private void OnLevelWasLoaded(int level)
		{
			if (autoHide)
			{
				LoadingScreen.SetVisible(false);
			}
		}
	}
}
