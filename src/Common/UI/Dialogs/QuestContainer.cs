/*
 * A side-menu tab wrapping a quest and reward list. Each time the tab loses focus, it registers
 * that list's info-badge trigger as the handler for story-quest reward messages.
 */
using Common.Util;
using UnityEngine;
using Common.ObjectManager;

namespace Common.UI.Dialogs
{
    public class QuestContainer : SideMenuTab
    {

        #region Vars

        public QuestAndRewardListView quests;

        #endregion

        #region Unity event functions

        protected override void OnReceivedFocus()
        {
        }

        protected override void OnLostFocus()
        {
            // The handler is added again on every focus loss.
            ObjectManagerHub.Instance.MessageManager.AddMessageHandler(MessageUtil.GetMessagesOfType(MessageUtil.MessageType.StoryQuestReward), quests.TriggerInfoBadge);
        }

        #endregion
    }
}
