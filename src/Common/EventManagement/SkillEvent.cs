namespace Common.EventManagement
{
	/// <summary>A change of one of the player's skills (a skill raised a level: UPGRADE).</summary>
	public class SkillEvent : GameEvent
	{
		public readonly SKILL_EVENT_TYPE Type;

		public SkillEvent(SKILL_EVENT_TYPE type)
		{
			Type = type;
		}
	}
}
