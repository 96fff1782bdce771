namespace Common.EventManagement
{
	/// <summary>
	/// Something happened to one of the player's skills (SkillManager's dispatcher): a skill book
	/// unlocked it (UNLOCKED; the tutorial hears it raised a level on Events: UPGRADE).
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
