/*
 * Builds and maintains the message list dialog. InitViewModel hides the village HUD layer,
 * subscribes to message events and wires the accept-all button. It then creates one row per known
 * message and requests a fresh list. Rows live in messageReferences keyed by message id, and the
 * event handler uses that map to decide whether to refresh, create or destroy a row. Grid
 * repositioning is deferred through IsDirty while the object is inactive and done when it is
 * enabled again. OnDestroy re-shows the HUD layer and removes the event listener.
 */
using System.Collections.Generic;
using Common.EventManagement;
using Common.Messaging;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;
using Helpers;
using UnityEngine;
using MessageEventDelegate = Common.EventManagement.Events.EventDelegate<Common.EventManagement.MessageEvent>;

namespace Common.UI
{
    public class MessageViewModel : ViewModel
    {
        public GameObject msgPrefab;

        public List<MessagePrefabMapping> msgPrefabs;

        public UIGrid grid;

        public UILabel expirationLabel;

        public UILabel emptyLabel;

        public UIButton acceptAllBtn;

        /// <summary>
        /// Keyed by message id. Assigning a row for an id already present replaces the stored
        /// reference, but the earlier row object stays in the grid.
        /// </summary>
        private Dictionary<int, MessageReference> messageReferences = new Dictionary<int, MessageReference>();

        public override void InitViewModel()
        {
            ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.VILLAGE, false);
            ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(new MessageEventDelegate(this.OnMessage));
            EventDelegate.Add(this.acceptAllBtn.onClick, new EventDelegate.Callback(ObjectManagerHub.Instance.MessageManager.ProcessAll));
            // Rows for messages already held locally are shown at once, before the server answers.
            foreach (Message msg in ObjectManagerHub.Instance.MessageManager.GetMessagesByType(new MessageUtil.MessageType[0]))
            {
                this.CreateMessageEntry(msg);
            }
            this.UpdateCount();
            this.RedrawGridAndScrollview();
            // Mail sent since the list was asked for comes as New events, each a row of its own;
            // then the accept-all button and every message are judged by the whole list.
            ObjectManagerHub.Instance.MessageManager.RequestMessages(this.OnMessageListTaken);
        }

        private void OnMessageListTaken()
        {
            this.UpdateAcceptAllBtn();
            ObjectManagerHub.Instance.MessageManager.ProcessMessages(ObjectManagerHub.Instance.MessageManager.GetMessagesByType(new MessageUtil.MessageType[0]), ActionHolder.Value);
        }

        private void UpdateCount()
        {
            string[] args = new string[2];
            args[0] = StringTable.GetString2(10421);
            // The count comes from the rows on screen, not from the manager. With 3 rows the
            // second argument is the formatted 3, and the empty label shows only at 0.
            args[1] = TextUtil.FormatInteger(this.messageReferences.Count);
            this.expirationLabel.text = LocaUtil.Get(StringTable.GetString2(39591), args);
            this.emptyLabel.gameObject.SetActive(this.messageReferences.Count == 0);
        }

        private void CreateMessageEntry(Message msg)
        {
            GameObject prefab = this.msgPrefab;
            // The search does not stop at the first match, so the last mapping that lists the type
            // wins. A type listed in no mapping keeps the default msgPrefab.
            foreach (MessagePrefabMapping mapping in this.msgPrefabs)
            {
                foreach (MessageUtil.MessageType type in mapping.types)
                {
                    if (type == msg.GetMessageType())
                    {
                        prefab = mapping.messagePrefab;
                    }
                }
            }
            GameObject entry = NGUITools.AddChild(this.grid.gameObject, prefab);
            MessageReference reference = entry.GetComponent<MessageReference>();
            reference.SetData(msg);
            this.messageReferences[msg.GetId()] = reference;
        }

        private void OnMessage(MessageEvent e)
        {
            Message msg = e.message;
            if (!MessageUtil.IsMessageHidden(msg))
            {
                return;
            }
            // A New event for an id that already has a row only refreshes that row. Updated and
            // Processed never create rows, and Deleted removes one if it exists. The count is
            // refreshed after each event handled here.
            switch (e.EventType)
            {
                case MessageEventType.New:
                    if (!this.UpdateMessage(msg))
                    {
                        this.CreateMessageEntry(msg);
                        this.CheckForRedraw();
                    }
                    break;
                case MessageEventType.Deleted:
                    this.DestroyMessage(msg);
                    this.CheckForRedraw();
                    break;
                case MessageEventType.Updated:
                case MessageEventType.Processed:
                    this.UpdateMessage(msg);
                    break;
            }
            this.UpdateCount();
        }

        private void CheckForRedraw()
        {
            // Repositioning runs through a coroutine, which needs an active object. When the
            // object is inactive, the redraw is marked dirty and OnEnable performs it.
            if (base.gameObject.activeInHierarchy)
            {
                this.RedrawGridAndScrollview();
            }
            else
            {
                this.IsDirty = true;
            }
        }

        private void OnEnable()
        {
            if (this.IsDirty)
            {
                this.RedrawGridAndScrollview();
            }
        }

        private void RedrawGridAndScrollview()
        {
            UIUtil.ScheduleRepositionWithCoroutine(this.grid, null, false);
        }

        private bool UpdateMessage(Message msg)
        {
            if (this.messageReferences.ContainsKey(msg.GetId()))
            {
                this.messageReferences[msg.GetId()].UpdateData();
                return true;
            }
            return false;
        }

        private bool DestroyMessage(Message msg)
        {
            if (this.messageReferences.ContainsKey(msg.GetId()))
            {
                NGUITools.Destroy(this.messageReferences[msg.GetId()].gameObject);
                this.messageReferences.Remove(msg.GetId());
                // Removing a row re-checks whether any processable message remains for the
                // accept-all button.
                this.UpdateAcceptAllBtn();
                return true;
            }
            return false;
        }

        private void UpdateAcceptAllBtn()
        {
            // Disables the button when the manager reports no processable messages. Otherwise the
            // button's state is left as it is.
            if (ObjectManagerHub.Instance.MessageManager.GetProcessableMessages().Count <= 0)
            {
                UIUtil.SetButtonState(this.acceptAllBtn, UIButtonColor.State.Disabled);
            }
        }

        private void OnDestroy()
        {
            if (ObjectManagerHub.Instance.DialogManager != null)
            {
                ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.VILLAGE, true);
            }
            if (ObjectManagerHub.Instance.MessageManager != null)
            {
                if (ObjectManagerHub.Instance.MessageManager.Dispatcher != null)
                {
                    ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(new MessageEventDelegate(this.OnMessage));
                    EventDelegate.Add(this.acceptAllBtn.onClick, new EventDelegate.Callback(ObjectManagerHub.Instance.MessageManager.ProcessAll));
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by a caller alter the rows this
        /// view tracks.
        /// </summary>
        public Dictionary<int, MessageReference> GetMessages()
        {
            return this.messageReferences;
        }
    }
}
