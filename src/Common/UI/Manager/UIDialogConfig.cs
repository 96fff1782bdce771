using System;

namespace Common.UI.Manager
{
	/// <summary>
	/// How the UI manager treats a dialog: where it goes, whether it joins the back history and
	/// the stack, whether it hides the other dialogs, and what it pauses. A dialog view sets it on
	/// its UIDialogConfigRef.
	/// </summary>
	[Serializable]
	public class UIDialogConfig
	{
		/// <summary>Placed under the unscaled root instead of the scaled dialog root.</summary>
		public bool unscaled;

		/// <summary>Joins the back history, so the back button closes it (or hands it the step).</summary>
		public bool addToHistory;

		/// <summary>Kept off the dialog stack, so it never counts as the top dialog.</summary>
		public bool ignoreOrder;

		/// <summary>Hides the other open dialogs while it is the topmost fullscreen dialog.</summary>
		public bool fullscreen;

		/// <summary>Stays shown when a fullscreen dialog hides the others.</summary>
		public bool ignoreFullscreen;

		/// <summary>With fullscreen, turns the main camera off while it is open.</summary>
		public bool disableMainCamera;

		/// <summary>The local z the dialog is placed at.</summary>
		public float zOrder;

		/// <summary>The tag the dialog was last opened with.</summary>
		public string tag = string.Empty;

		/// <summary>Survives CloseAllDialogs(false).</summary>
		public bool persistant;

		public bool pauseInput;

		public bool pauseGameplay;

		/// <summary>Whether the dialog's Flip components mirror it.</summary>
		public bool flip;
	}
}
