using Common.ObjectManager;
using UIManagement;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The tutorial statement dialog (DIALOG_TYPE.TUTORIAL_STATEMENT).
	/// </summary>
	public class HintStatementUI : MonoBehaviour
	{
		public UILabel label;
		public float fadeDuration = 0.5f;

		/// <summary>
		/// Opens the statement under the parent after the delay (seconds), telling the text of
		/// the loca key.
		/// </summary>
		public static void TriggerDialog(string locaKey, GameObject parent, float delay)
		{
			Invoker.Invoke(() =>
			{
				GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.TUTORIAL_STATEMENT, parent, true, string.Empty, false);
				dialog.GetComponent<HintStatementUI>().label.text = Common.Util.LocaUtil.GetText(locaKey);
			}, delay);
		}

		/// <summary>Fades the open statement out, then closes it.</summary>
		public static void FadeOutDialog()
		{
			GameObject dialog = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.TUTORIAL_STATEMENT);
			if (dialog != null)
			{
				HintStatementUI statement = dialog.GetComponent<HintStatementUI>();
				TweenAlpha fade = UITweener.Begin<TweenAlpha>(dialog, statement.fadeDuration);
				fade.from = fade.value;
				fade.to = 0f;
				fade.AddOnFinished(() => ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.TUTORIAL_STATEMENT, string.Empty));
			}
		}

		/// <summary>
		/// With true, a closed statement dialog is kept in the UI manager's dialog cache for reuse
		/// instead of being destroyed; with false it no longer is. Returns the kept dialog, or null
		/// while there is none.
		/// </summary>
		public static GameObject SetupAsCached(bool cached)
		{
			DialogCache cache = ObjectManagerHub.Instance.DialogManager.GetDialogCache();
			cache.cacheableTypes.Remove(DIALOG_TYPE.TUTORIAL_STATEMENT);
			if (cached)
			{
				cache.cacheableTypes.Add(DIALOG_TYPE.TUTORIAL_STATEMENT);
			}
			return cache.Get(DIALOG_TYPE.TUTORIAL_STATEMENT);
		}
	}
}
