using Common.Quest;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// One quest of a quest list: its name, description, objective's progress and whether it is
	/// new to the player.
	/// </summary>
	public class QuestRef : MonoBehaviour
	{
		public UILabel questName;

		public UILabel description;

		public UILabel progress;

		public GameObject newBadge;

		private QuestInstance quest;

		public void SetData(QuestInstance questInstance)
		{
			quest = questInstance;
			questName.text = quest.GetLocalizedName();
			description.text = quest.GetLocalizedDescription();
			progress.text = quest.GetObjectiveSummary();
			newBadge.SetActive(quest.IsNew);
		}

		/// <summary>Shown again, the row shows the mark its quest has now.</summary>
		private void OnEnable()
		{
			if (quest != null)
			{
				newBadge.SetActive(quest.IsNew);
			}
		}

		/// <summary>The player has seen the quest: it is no longer shown as new.</summary>
		public void MarkAsOld()
		{
			quest.IsNew = false;
			newBadge.SetActive(false);
		}
	}
}
