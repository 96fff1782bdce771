/*
 * Keeps at most one configured tutorial key active among toggle/key pairs. Each FixedUpdate asks
 * UIToggle for the active toggle of group buttonCount. When that differs from the selected pair,
 * SetActive removes the keys of all other pairs and adds the matching pair's key. It also listens
 * for the destruction of the reInitOnSpawn dialog.
 */
using System.Collections.Generic;
using Common;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.NGUI;
using UnityEngine;

namespace Tutorial
{
    public class TutorialActivityObserver : MonoBehaviour
    {
        public Transform buttonParent;                    // The root of an button container
        public ActionKey[] actionKeys;                    // Reference to the actionKeys
        public List<ActivityAction> activityActions;      // Collection of the actionKeys
        public DIALOG_TYPE reInitOnSpawn;                 // Dialog whose destruction resets the state

        private ActivityAction selected;                  
        private int buttonCount;
        private bool lastState;                           


        private void Start()
        {
            if (reInitOnSpawn != DIALOG_TYPE.NONE)
            {
                // The listener is registered only when a dialog type is configured.
                ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
            }
        }
        
        void FixedUpdate()
        {
            UIToggle currentToggle = UIToggle.GetActiveToggle(buttonCount);
            // Rechecks every tick; SetActive runs only when nothing is selected yet or the active
            // toggle changed.
            if (selected == null || selected.toggle != currentToggle)
            {
                SetActive(currentToggle);
            }
        }

       

        private void OnDialogEvent(DialogEvent e)
        {
            if (e.GetDialogType() == reInitOnSpawn && e.EventType == DialogEventType.Destroyed)
            {
                lastState = false;
            }
        }
        
        private void OnDestroy()
        {
            ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
        }


        /// <summary>
        /// If no pair matches, selected keeps its old value and currentKey stays None. Every
        /// configured key is then removed, None is added, and FixedUpdate repeats this on each tick
        /// while the mismatch lasts.
        /// </summary>
        private void SetActive(UIToggle activeToggle)
        {
            List<ActionKey> deActivatable = new List<ActionKey>();
            ActionKey currentKey = ActionKey.None;

            foreach (var actv in activityActions)
            {
                if (actv.toggle == activeToggle)
                {
                    selected = actv;
                    currentKey = actv.actionKey;
                }
                else
                {
                    deActivatable.Add(actv.actionKey);
                }
            }

            foreach (ActionKey dactv in deActivatable)
            {
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(dactv);
            }

            ObjectManagerHub.Instance.TutorialManager.AddActiveKey(currentKey);
        }


        /// <summary>
        /// Serializable so the toggle/key pairs can be edited in the inspector list.
        /// </summary>
        [System.Serializable]
        public class ActivityAction
        {
            public UIAdvancedToggle toggle;
            public ActionKey actionKey;
        }
    }
}
