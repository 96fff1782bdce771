using Common.ObjectManager;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The vignette dialog (DIALOG_TYPE.VIGNETTE) the tutorial shows while it pauses the game.
	/// </summary>
	public class VignetteFade : MonoBehaviour
	{
		public float fadeDuration = 0.5f;

		/// <summary>
		/// Fades the vignette to transparent, then closes its dialog.
		/// </summary>
		public void FadeOutAndClose()
		{
			TweenAlpha fade = UITweener.Begin<TweenAlpha>(gameObject, fadeDuration);
			fade.from = fade.value;
			fade.to = 0f;
			fade.AddOnFinished(Close);
		}

		private void Close()
		{
			ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.VIGNETTE);
		}
	}
}
