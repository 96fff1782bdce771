using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// None hides the whole badge; other states color the sprites.
    /// </summary>
    public class InfoBadge : MonoBehaviour
    {
        public enum State
        {
            Info, Attention, Record, None
        }

        public State state;

        /// <summary>
        /// UISprites to be colored and spritenames set.
        /// </summary>
        public UISprite bg, overlay, icon;

        /// <summary>
        /// Update the state of the visual representation.
        /// </summary>
        /// <param name="state">State.</param>
        public void SetState(State state)
        {
            this.state = state;
            UpdateState();
        }

        /// <summary>
        /// Applies the state set in the inspector once the object starts.
        /// </summary>
        void Start()
        {
            SetState(state);
        }

        /// <summary>
        /// Update the coloring and icon.
        /// </summary>
        void UpdateState()
        {
            // Colors and icon are still set for None, so they match the state when the badge is
            // shown again.
            gameObject.SetActive(!(state == State.None));
            bg.color = InfoBadgeUtil.GetBGColorByType(state);
            overlay.color = InfoBadgeUtil.GetOverlayColorByType(state);
            icon.color = InfoBadgeUtil.GetNotificationIconColorByType(state);
            icon.spriteName = InfoBadgeUtil.GetNotificationIconNameByType(state);
        }
    }
}
