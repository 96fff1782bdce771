using Common.EventManagement;
using Common.UI.Manager;
using System.Collections.Generic;
using UIManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Opening asks scene spawners to show their overlays; destroying asks them to remove them.
    /// </summary>
    public class InfoMode : ViewModel, IHistory
    {
        /// <summary>
        /// UI Button to trigger the info mode.
        /// </summary>
        public UIButton infoButton;

        /// <summary>
        /// List of all spawned instances.
        /// </summary>
        private List<GameObject> _instances = new List<GameObject>();

        #region OVERRIDE

        public override void InitViewModel()
        {
            RaiseEvent(InfoModeEventType.Spawn);
        }

        private void OnDialog(DialogEvent e)
        {
        }

        #endregion

        /// <summary>
        /// Raises the send event in order to spawn an instance in objects in scene.
        /// </summary>
        private void RaiseEvent(InfoModeEventType type)
        {
            //Clear list before adding new GameObjects
            _instances.Clear();
            // Spawners append their instances to _instances; since it is cleared first, it holds
            // only those reported for the latest event.
            Events.Instance.Dispatch(new InfoModeEvent(type, ref _instances));
        }

        /// <summary>
        /// History callback.
        /// </summary>
        public void OnHistoryBack()
        {
        }

        /// <summary>
        /// Called on destroy.
        /// </summary>
        private void OnDestroy()
        {
            EventDelegate.Remove(infoButton.onClick, OnHistoryBack);
            // The Destroy event makes every listening spawner remove its overlay when this mode
            // goes away.
            RaiseEvent(InfoModeEventType.Destroy);
        }
    }
}
