/*
 * Shows a floating count of messages above its GameObject. Start hides the village HUD layer and
 * creates a HUD text object on it that follows this transform. It then writes the current count
 * and subscribes to message events, and every event rewrites the count. OnDestroy re-shows the
 * layer, destroys the HUD object and unsubscribes, checking each manager for null first.
 */
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using Helpers;
using UnityEngine;
using MessageEventDelegate = Common.EventManagement.Events.EventDelegate<Common.EventManagement.MessageEvent>;

namespace Common.UI
{
    public class MessageIndicator : MonoBehaviour
    {
        public GameObject hudTextPrefab;

        private GameObject hudTextObject;

        private HUDText hudTextRef;

        private void Start()
        {
            ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.VILLAGE, false);
            this.hudTextObject = ObjectManagerHub.Instance.DialogManager.CreateHudObject(this.hudTextPrefab, HUD_LAYERS.VILLAGE);
            this.hudTextObject.GetComponent<UIFollowTarget>().target = base.gameObject.transform;
            // Cached for UpdateMessageCount, which therefore must not run before this line.
            this.hudTextRef = this.hudTextObject.GetComponentInChildren<HUDText>();
            this.UpdateMessageCount();
            ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(new MessageEventDelegate(this.OnMessage));
        }

        private void OnMessage(MessageEvent e)
        {
            this.UpdateMessageCount();
        }

        private void UpdateMessageCount()
        {
            // Clearing first leaves a single entry instead of stacking a new line on every event.
            this.hudTextRef.Clear();
            this.hudTextRef.Add(StringTable.GetString2(20562) + ObjectManagerHub.Instance.MessageManager.GetMessagesByType(new MessageUtil.MessageType[0]).Count, Color.white, 1000000f, false);
        }

        private void OnDestroy()
        {
            if (ObjectManagerHub.Instance.DialogManager != null)
            {
                ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.VILLAGE, true);
                ObjectManagerHub.Instance.DialogManager.DestroyHudObject(this.hudTextObject, HUD_LAYERS.VILLAGE);
            }
            if (ObjectManagerHub.Instance.MessageManager != null)
            {
                if (ObjectManagerHub.Instance.MessageManager.Dispatcher != null)
                {
                    // A fresh delegate over the same instance and method compares equal to the one
                    // added in Start under C# delegate equality, which is what RemoveListener has
                    // to match.
                    ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(new MessageEventDelegate(this.OnMessage));
                }
            }
        }
    }
}
