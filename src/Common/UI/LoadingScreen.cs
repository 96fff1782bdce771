using Common.ObjectManager;
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// The loading screen (the preloader dialog) shown while a scene loads, in one of its modes.
	/// </summary>
	public static class LoadingScreen
	{
		public enum Mode
		{
			Full,
			FullAutoHide,
			LoadingTextOnly,
			Invisible,
			LoadingBarOnly,
			Login,
			LoginTutorial
		}

		/// <summary>
		/// Opens the loading screen in the mode, shows the message on it, then loads the scene
		/// (none when no scene is given).
		/// </summary>
		public static void Show(string sceneName, string message, Mode mode)
		{
			GameObject screen = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.PRELOADER, null, true, string.Empty, true);
			if (screen != null)
			{
				screen.SendMessage("SetMode", mode, SendMessageOptions.DontRequireReceiver);
				if (!string.IsNullOrEmpty(message))
					UIUtil.SetText(screen, Common.Util.LocaUtil.GetText(message));
			}
			if (!string.IsNullOrEmpty(sceneName))
				Application.LoadLevel(sceneName);
		}

		/// <summary>
		/// Ends the loading screen when a floor is ready to play, whether its hero is new to it or
		/// was already on it (playerLoaded: back after a death): as SetVisible(false).
		/// </summary>
		public static void FadeForGame(bool playerLoaded)
		{
			SetVisible(false);
		}

		/// <summary>
		/// Hides the loading screen, or shows it again without loading anything. Hiding it ends
		/// the level's warm-up: the preloader event tells the level it is ready to play.
		/// </summary>
		public static void SetVisible(bool visible)
		{
			if (visible)
				Show(null, null, Mode.Full);
			else
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.PRELOADER, string.Empty);
				Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.PreloaderEvent(PreloaderEventType.WarmUpFinished));
			}
		}
	}
}
