using UnityEngine;

namespace Game.Arena
{
    /// <summary>
    /// The results dialog at the end of an arena run. Its continue button stays off until the
    /// server has acknowledged the closing request.
    /// </summary>
    public class ArenaStatsView : MonoBehaviour
    {
        public UIButton continueButton;

        public void ActivateContinueButton()
        {
            continueButton.isEnabled = true;
        }
    }
}
