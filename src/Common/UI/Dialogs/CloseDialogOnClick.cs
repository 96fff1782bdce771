using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// Closes the dialog it belongs to when its object is clicked (a popup's background).
	/// </summary>
	public class CloseDialogOnClick : MonoBehaviour
	{
		private void OnClick()
		{
			UIExtension.CloseDialogForObject(this, string.Empty);
		}
	}
}
