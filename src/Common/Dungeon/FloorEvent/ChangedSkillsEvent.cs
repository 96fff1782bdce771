namespace Common.Dungeon.FloorEvent
{
	/// <summary>
	/// The floor event of a change of the hero's skills (DungeonFloorEventType.ChangeSkills).
	/// </summary>
	public class ChangedSkillsEvent
	{
	}
}
