using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace Game.Arena
{
    /// <summary>
    /// The results dialog at the end of an arena run: the run's score. Its continue button stays
    /// off until the server has acknowledged the closing request, then leaves the arena.
    /// </summary>
    public class ArenaStatsView : MonoBehaviour
    {
        public UIButton continueButton;

        public UILabel scoreLabel;

        private void Start()
        {
            scoreLabel.text = TextUtil.FormatInteger(ObjectManagerHub.Instance.currentActivity.mStats.GetPointsEarned());
            EventDelegate.Add(continueButton.onClick, OnContinue);
        }

        /// <summary>The continue button closes the dialog and leaves the arena.</summary>
        private void OnContinue()
        {
            ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.ARENA_STATS_DIALOG);
            ObjectManagerHub.Instance.currentActivity.mArena.OnClickedAfterArena();
        }

        public void ActivateContinueButton()
        {
            continueButton.isEnabled = true;
        }
    }
}
