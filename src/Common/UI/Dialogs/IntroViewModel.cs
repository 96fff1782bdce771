using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The intro's movie (INTRO_DIALOG): it ends when it has played its time, or at a tap, and
	/// its end closes the dialog.
	/// </summary>
	public class IntroViewModel : MonoBehaviour
	{
		public float duration = 10f;

		void Start()
		{
			Invoke("End", duration);
		}

		void OnClick()
		{
			End();
		}

		public void End()
		{
			CancelInvoke("End");
			ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.INTRO_DIALOG, string.Empty);
		}
	}
}
