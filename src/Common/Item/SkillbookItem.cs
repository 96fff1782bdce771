namespace Common.Item
{
	/// <summary>
	/// A book a hero learns a skill from in the village's library.
	/// </summary>
	public class SkillbookItem : Item
	{
		public SkillbookItem(ItemBlueprint blueprint)
			: base(blueprint)
		{
		}
	}
}
