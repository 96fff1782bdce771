using Game.Skill;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's skills: the player's skill levels.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public SkillManager SkillManager { get; private set; }

		void StartSkills()
		{
			SkillManager = new SkillManager();
		}
	}
}
