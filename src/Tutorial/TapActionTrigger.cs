/*
 * Steps through a list of tutorial action keys, one step per press on this object. Each step
 * removes the key activated before it, activates the next key in the list, and disables the
 * tutorial speech bubble's collider. Once the list is empty, finalDisable is removed as well.
 * OnEnable copies the list and triggers the first step, so each enable starts again from the first
 * key.
 */
using System.Collections.Generic;
using Common;
using Common.EventManagement;
using Common.ObjectManager;
using UnityEngine;

namespace Tutorial
{
    public class TapActionTrigger : MonoBehaviour
    {
        public ActionKey currentDisable;
        public ActionKey finalDisable;

        public List<ActionKey> actionKeys;
        /// <summary>
        /// Working copy that is consumed from the front, leaving actionKeys unchanged.
        /// </summary>
        private List<ActionKey> actionKeyList;


        private void OnEnable()
        {
            actionKeyList = new List<ActionKey>(actionKeys);
            // UICamera.onPress fires for every pressed object, so OnPressCheck filters for this
            // gameObject.
            UICamera.onPress += OnPressCheck;
            TriggerNext();
        }

        private void OnDisable()
        {
            UICamera.onPress -= OnPressCheck;
        }

        private void OnPressCheck(GameObject go, bool state)
        {
            if (go == gameObject)
            {
                // Only press-down advances; the release is ignored.
                if (state)
                {
                    TriggerNext();
                }
            }
        }

        private void TriggerNext()
        {
            // On the first call this removes the currentDisable set in the inspector.
            ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(currentDisable);

            if (actionKeyList.Count > 0)
            {
                ActionKey triggerKey = actionKeyList[0];
                actionKeyList.RemoveAt(0);
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(triggerKey);
                currentDisable = triggerKey;


                // Disable the speechBubble collider
                GameObject speechBubble = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.TUTORIAL_SPEECHBUBBLE);
                BoxCollider collider = speechBubble.GetComponentInChildren<BoxCollider>();
                // With the collider disabled, the bubble no longer receives raycast presses.
                collider.enabled = false;
            }

            // With keys [A, B]: enabling activates A; the first press removes A, activates B, and,
            // since the list is now empty, removes finalDisable.
            if (actionKeyList.Count < 1)
            {
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(finalDisable);
            }

        }
    }
}
