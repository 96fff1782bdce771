using System.Collections.Generic;
using Common.EventManagement;
using Common.Messaging;
using Common.ObjectManager;
using Common.Util;
using UIManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A quest list with the rewards of its finished quests: the reward messages of one type,
	/// each a mailbox row whose claim picks the reward up. The info badge shows while a reward
	/// is unclaimed; the close button closes the list.
	/// </summary>
	public class QuestAndRewardListView : QuestListViewModel, IHistory
	{
		public MessageUtil.MessageType rewardType;

		public UIGrid rewardGrid;

		public GameObject rewardPrefab;

		public GameObject infoBadge;

		private readonly Dictionary<int, MessageReference> rewards = new Dictionary<int, MessageReference>();

		public override void InitViewModel()
		{
			base.InitViewModel();
			ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(OnMessage);
			foreach (Message reward in MessageUtil.GetMessagesOfType(rewardType))
			{
				AddReward(reward);
			}
			TriggerInfoBadge(MessageUtil.GetMessagesOfType(rewardType));
		}

		private void AddReward(Message reward)
		{
			if (!reward.HasLootAttachments() || rewards.ContainsKey(reward.GetId()))
			{
				return;
			}
			MessageReference row = NGUITools.AddChild(rewardGrid.gameObject, rewardPrefab).GetComponent<MessageReference>();
			row.SetData(reward);
			rewards[reward.GetId()] = row;
			rewardGrid.Reposition();
		}

		private void OnMessage(MessageEvent e)
		{
			if (e.message.GetMessageType() != rewardType)
			{
				return;
			}
			MessageReference row;
			if (e.EventType == MessageEventType.Deleted && rewards.TryGetValue(e.message.GetId(), out row))
			{
				rewards.Remove(e.message.GetId());
				Destroy(row.gameObject);
			}
			else if (e.EventType == MessageEventType.New)
			{
				AddReward(e.message);
			}
			TriggerInfoBadge(MessageUtil.GetMessagesOfType(rewardType));
		}

		/// <summary>The badge shows while one of the rewards is unclaimed.</summary>
		public void TriggerInfoBadge(List<Message> rewardMessages)
		{
			infoBadge.SetActive(rewardMessages.Exists(reward => reward.GetState() == MessageState.Default && reward.HasLootAttachments()));
		}

		/// <summary>
		/// Set on a list that shows the new quests (the dailies' update): closing it tells that
		/// the player has seen them.
		/// </summary>
		public bool clearNewOnClose;

		public void Close()
		{
			if (clearNewOnClose)
			{
				ObjectManagerHub.Instance.QuestList.ClearNewQuests(questType);
				questRefs.ForEach(questRef => questRef.MarkAsOld());
			}
			UIExtension.CloseDialogForObject(this, string.Empty);
		}

		public void OnHistoryBack()
		{
			Close();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.MessageManager != null)
			{
				ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(OnMessage);
			}
		}
	}
}
