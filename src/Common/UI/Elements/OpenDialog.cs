/*
 * Shows a dialog of the configured type through UIExtension and then, if closeCurrentDialog is
 * set, closes the dialog tied to this object.
 */
using UnityEngine;
using Common.EventManagement;

namespace Common.UI.Elements
{
	public class OpenDialog : MonoBehaviour
    {
		public DIALOG_TYPE dialogType;
		public bool closeCurrentDialog = false;
        
		public void Open()
		{
			GameObject dialog = UIExtension.ShowDialog(this, dialogType, gameObject);
			if (closeCurrentDialog)
			{
				UIExtension.CloseDialogForObject(this, string.Empty);
			}
        }
    }
}
