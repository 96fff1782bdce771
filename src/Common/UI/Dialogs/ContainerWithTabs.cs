/*
 * A side-menu tab holding inspector-assigned widgets for an open/close icon, player buttons,
 * settings toggle, content, tabs and pause/chat icons, plus an expanded flag.
 */
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class ContainerWithTabs : SideMenuTab
    {
        public UISprite openCloseIcon;
        public UIWidget playerButtonContainer;
        public UIToggle settingsTab;
        public GameObject contentContainer;
        public GameObject tabContainer;
        public GameObject pauseIcon;
        public GameObject chatIcon;

        protected bool isExpanded = false;
    }
   
}
