namespace Game.Skill
{
	/// <summary>
	/// The teleport skill.
	/// </summary>
	public class TeleportSkill
	{
	}
}
