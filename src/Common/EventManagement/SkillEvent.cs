namespace Common.EventManagement
{
	/// <summary>
	/// Something happened to one of the player's skills (SkillManager's dispatcher): a skill book
	/// unlocked it.
	/// </summary>
	public class SkillEvent : GameEvent
	{
		public readonly SKILL_EVENT_TYPE Type;

		public SkillEvent(SKILL_EVENT_TYPE type)
		{
			Type = type;
		}
	}
}
