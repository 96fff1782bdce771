/*
 * Pauses the game when the pickup info dialog starts, and CloseDialog resumes it before closing
 * the dialog through CloseDialogForObject. The pause and resume are skipped when no game manager
 * exists.
 */
using UnityEngine;
using Common.UI.Elements;
using Common.EventManagement;
using Game.Util;
using Game.Core;

namespace Game.UI
{
	public class PickupInfoUI : MonoBehaviour 
    {

        #region UnityMethods
        private void Start() 
        {
            GameManagerBase gmBase = GameManagerBase.GetInstance();
            if (gmBase != null)
            { 
                gmBase.Pause(false);
            }
        }

        #endregion
        public void CloseDialog()
        {
            GameManagerBase gmBase = GameManagerBase.GetInstance();
            if (gmBase != null) 
            {
                gmBase.Resume(false, false);
            }
            this.CloseDialogForObject(string.Empty);
        }

    }
}
