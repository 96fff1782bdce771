using Common.ObjectManager;
using UnityEngine;

namespace Game.Arena
{
    /// <summary>
    /// The results dialog at the end of an arena run. Its continue button stays off until the
    /// server has acknowledged the closing request, then leaves the arena.
    /// </summary>
    public class ArenaStatsView : MonoBehaviour
    {
        public UIButton continueButton;

        private void Start()
        {
            EventDelegate.Add(continueButton.onClick, OnContinue);
        }

        /// <summary>The continue button leaves the arena.</summary>
        private void OnContinue()
        {
            ObjectManagerHub.Instance.currentActivity.mArena.OnClickedAfterArena();
        }

        public void ActivateContinueButton()
        {
            continueButton.isEnabled = true;
        }
    }
}
