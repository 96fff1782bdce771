/*
 * Hides the game UI dialog while this object exists: Start deactivates it and OnDestroy
 * reactivates it. Close passes an empty string to CloseDialogForObject.
 */
using Common.UI;
using UnityEngine;

using Common.ObjectManager;

public class PreDungeonController : MonoBehaviour
{
  private void Start()
  {
    ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI, false);
  }

  public void Close()
  {
    this.CloseDialogForObject(string.Empty);
  }

  private void OnDestroy()
  {
    ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI, true);
  }
}
