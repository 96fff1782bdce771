using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Game.Skill
{
	/// <summary>
	/// The skills the heroes can learn.
	/// </summary>
	public class SkillInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Data/Skills/skills";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<SkillDescription>();
		}

		public IBlueprint[] SkillBlueprintList()
		{
			return GetBlueprints();
		}

		/// <summary>
		/// A skill slot is unlocked when it holds a skill that exists.
		/// </summary>
		public bool IsUnlocked(int skillId)
		{
			return GetBlueprint(skillId) != null;
		}
	}
}
