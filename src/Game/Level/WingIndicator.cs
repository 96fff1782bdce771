using Common.ObjectManager;
using Common.Quest;
using UnityEngine;

namespace Game.Level
{
	/// <summary>
	/// A marker of a dungeon wing in the start room: its quest banner shows while one of the
	/// player's quests is set in that wing.
	/// </summary>
	public abstract class WingIndicator : MonoBehaviour
	{
		/// <summary>The name given to the wing's machine model under the marker.</summary>
		protected const string PREFAB_MACHINE = "Machine";

		public int wingIndex;

		public GameObject questBanner;

		protected void ToggleQuestBanner()
		{
			if (questBanner == null)
			{
				return;
			}
			bool applicable = false;
			foreach (QuestInstance quest in ObjectManagerHub.Instance.QuestList.GetQuests())
			{
				applicable |= quest.metaData != null && IsMetaDataApplicable(quest);
			}
			questBanner.SetActive(applicable);
		}

		protected virtual bool IsMetaDataApplicable(QuestInstance questInstance)
		{
			return questInstance.IsInWing(ObjectManagerHub.Instance.currentActivity.mDungeon.GetId(), wingIndex);
		}
	}
}
