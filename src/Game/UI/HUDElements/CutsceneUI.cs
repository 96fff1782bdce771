using Common.ObjectManager;
using UnityEngine;

namespace Game.UI.HUDElements
{
	/// <summary>
	/// The cutscene's screen (the CUTSCENE_UI dialog). It is a fullscreen dialog, so the combat
	/// HUD and the other dialogs are hidden while it is open and come back once it closes.
	/// </summary>
	public class CutsceneUI : MonoBehaviour
	{
		public float fadeSecs = 0.5f;

		/// <summary>Opens the cutscene's screen, fading it in unless fadeIn is false.</summary>
		public static CutsceneUI Spawn(GameObject parent, bool fadeIn = true)
		{
			GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.CUTSCENE_UI, parent);
			CutsceneUI ui = dialog.GetComponent<CutsceneUI>();
			if (fadeIn)
			{
				TweenAlpha tween = UITweener.Begin<TweenAlpha>(dialog, ui.fadeSecs);
				tween.from = 0f;
				tween.to = 1f;
			}
			return ui;
		}

		/// <summary>Fades the screen out, then closes it.</summary>
		public void FadeOutAndDestroy()
		{
			TweenAlpha tween = UITweener.Begin<TweenAlpha>(gameObject, fadeSecs);
			tween.from = tween.value;
			tween.to = 0f;
			tween.AddOnFinished(() => this.CloseDialogForObject(string.Empty));
		}
	}
}
