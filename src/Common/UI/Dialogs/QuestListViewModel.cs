/*
 * Keeps a grid of quest rows in step with the player's quest list: InitViewModel subscribes to
 * QuestsChanged and fills once from the current quests, each change rebuilds every row for the
 * quests whose questType matches, and OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Quest;
using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A list of the player's quests of one type, one row (QuestRef) each, refilled whenever the
	/// quest list changes.
	/// </summary>
	public class QuestListViewModel : ViewModel
	{
		public UIGrid questGrid;

		public GameObject questPrefab;

		public QuestType questType;

		protected List<QuestRef> questRefs = new List<QuestRef>();

		public override void InitViewModel()
		{
			ObjectManagerHub.Instance.QuestList.QuestsChanged += OnQuestsChanged;
			OnQuestsChanged(ObjectManagerHub.Instance.QuestList.GetQuests());
		}

		private void OnQuestsChanged(List<QuestInstance> quests)
		{
			// A null list leaves the current rows in place.
			if (quests != null)
			{
				FillGrid(quests.FindAll(quest => quest.questType == questType));
			}
		}

		protected virtual void FillGrid(List<QuestInstance> questList)
		{
			// Rows are destroyed and recreated, not reused, so questRefs holds only the rows of
			// the latest list.
			foreach (QuestRef row in questRefs)
			{
				Destroy(row.gameObject);
			}
			questRefs.Clear();
			foreach (QuestInstance quest in questList)
			{
				QuestRef row = NGUITools.AddChild(questGrid.gameObject, questPrefab).GetComponent<QuestRef>();
				row.SetData(quest);
				questRefs.Add(row);
			}
			questGrid.Reposition();
		}

		protected virtual void OnDestroy()
		{
			// When the hub or its quest list is null, unsubscribing is skipped instead of
			// throwing.
			if (ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.QuestList != null)
			{
				ObjectManagerHub.Instance.QuestList.QuestsChanged -= OnQuestsChanged;
			}
		}
	}
}
