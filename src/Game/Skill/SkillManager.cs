using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Server;

namespace Game.Skill
{
	/// <summary>
	/// The player's skills by id, as the server's get_skill answers them (RequestSkills).
	/// </summary>
	public class SkillManager : ObjectWithDispatcher
	{
		private Dictionary<int, SkillData> skills = new Dictionary<int, SkillData>();

		public void RequestSkills()
		{
			GameServer.Send("get_skill", new JObject(), OnSkillsReceived);
		}

		private void OnSkillsReceived(JObject response)
		{
			skills.Clear();
			foreach (JObject entry in response["list"])
			{
				skills[entry.Value<int>("id")] = entry.ToObject<SkillData>();
			}
		}

		/// <summary>A skill the server has not listed is at level 0.</summary>
		public SkillData Get(int skillId)
		{
			SkillData data;
			if (!skills.TryGetValue(skillId, out data))
			{
				data = new SkillData();
			}
			return data;
		}

		public List<int> GetSkillIds()
		{
			return new List<int>(skills.Keys);
		}
	}
}
