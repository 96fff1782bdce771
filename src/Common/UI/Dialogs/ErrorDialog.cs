/*
 * Shows an error message in a scrollable dialog. Show opens the dialog and sets its text, then
 * reactivates any open retry-connection dialog. OnClose hides that dialog again before closing
 * itself.
 */
using Common.Util;
using UnityEngine;
using Common.UI.Manager;
using Common.UI.NGUI;
using Common.EventManagement;
using Common.ObjectManager;

namespace Common.UI.Dialogs {
	public class ErrorDialog : MonoBehaviour {

    public UILabel label;
    public UIScrollView scrollView;

    public void SetMessage(string msg) {
      label.text = msg;
      // The scroll reset is put off by 0.15 seconds instead of being done at once.
      Invoker.Invoke(ResetPosition, 0.15f);
    }

    void ResetPosition() {
      scrollView.ResetPosition();
    }

    public void OnClose() {
      if(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION)) {
        ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.RETRY_CONNECTION, false);
      }

      this.CloseDialogForObject(string.Empty);
    }
    // function to show the error dialog with a custom message
    public static void Show(string message, GameObject caller) {
      var errorDlg = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.ERROR_DIALOG, caller, true, 
        string.Empty);
      errorDlg.GetComponent<ErrorDialog>().SetMessage(message);

      if(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION)) {
        ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.RETRY_CONNECTION, true);
      }
    }
	}
}
