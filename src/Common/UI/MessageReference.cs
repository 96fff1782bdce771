/*
 * Binds one Message to a list row. SetData stores the message, fills the subject, body, icon and
 * time labels, and sets the unread badge. Update refreshes the time text at most once per second.
 * The other public methods pass pickup, delete and mark-read actions on to the stored message, so
 * SetData must run before any of them or before UpdateTime fires.
 */
using System.Collections.Generic;
using Common.Messaging;
using Common.Util;
using Helpers;
using UnityEngine;

namespace Common.UI
{
    public class MessageReference : MonoBehaviour
    {
        public UILabel subject;

        public UILabel body;

        public UILabel time;

        public UISprite icon;

        public List<UIWidget> colorCoded;

        public GameObject infoBadge;

        private Message message;

        private float lastTimeUpdate;

        /// <summary>
        /// The badge reflects the read state only at this call. UpdateData does not touch it, so a
        /// row refreshed after being read keeps its badge until SetData runs again.
        /// </summary>
        public void SetData(Message msg)
        {
            this.message = msg;
            this.UpdateData();
            if (!msg.IsRead())
            {
                this.infoBadge.SetActive(true);
            }
            else
            {
                this.infoBadge.SetActive(false);
            }
        }

        public void UpdateData()
        {
            this.subject.text = this.message.GetTitle();
            this.body.text = this.message.GetDescription();
            this.SetIcon();
            this.UpdateTime();
        }

        private void SetIcon()
        {
            // Three icon groups: friend events, reward chests, and a default for every other type.
            switch (this.message.GetMessageType())
            {
                case MessageUtil.MessageType.FriendRequest:
                case MessageUtil.MessageType.FriendRequestAccepted:
                case MessageUtil.MessageType.FriendDeleted:
                    this.icon.spriteName = StringTable.GetString2(39467);
                    break;
                case MessageUtil.MessageType.AchievementChest:
                case MessageUtil.MessageType.DungeonFirstTimeReward:
                    this.icon.spriteName = StringTable.GetString2(39502);
                    break;
                default:
                    this.icon.spriteName = StringTable.GetString2(39541);
                    break;
            }
        }

        private void Update()
        {
            // lastTimeUpdate starts at 0, so the first refresh comes once Time.time reaches 1.
            // After a refresh at 5.2, the next waits for 6.2 or later.
            if (this.lastTimeUpdate + 1f <= Time.time)
            {
                this.UpdateTime();
                this.lastTimeUpdate = Time.time;
            }
        }

        private void UpdateTime()
        {
            this.time.text = TextUtil.GetRemainingTime(this.message.GetMessageType(), this.message.GetTimestamp());
        }

        public void Process()
        {
            // Only messages still in the Default state are picked up. ArenaRankReward uses
            // PickupMode.New and every other type uses Old.
            if (this.message.GetState() == MessageState.Default)
            {
                if (this.message.GetMessageType() == MessageUtil.MessageType.ArenaRankReward)
                {
                    this.message.RequestPickup(false, PickupMode.New);
                }
                else
                {
                    this.message.RequestPickup(false, PickupMode.Old);
                }
            }
        }

        public void Remove()
        {
            this.message.Delete();
        }

        public void MarkRead()
        {
            this.message.RequestMarkRead();
        }

        public Message GetMessage()
        {
            return this.message;
        }

        private void OnDestroy()
        {
            base.CancelInvoke(StringTable.GetString2(39570));
        }
    }
}
