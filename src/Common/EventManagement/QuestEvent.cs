using Common.Quest;

namespace Common.EventManagement
{
	/// <summary>
	/// A quest changed state (it was completed...).
	/// </summary>
	public class QuestEvent : GameEvent
	{
		public readonly QUEST_EVENT_TYPE type;

		public readonly QuestInstance quest;

		public QuestEvent(QUEST_EVENT_TYPE type, QuestInstance quest)
		{
			this.type = type;
			this.quest = quest;
		}
	}
}
