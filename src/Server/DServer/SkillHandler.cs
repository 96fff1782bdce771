/*
 * Keeps the player's skill levels by skill id and answers the "get_skill" and "up_skill" requests.
 * Load must run before Handle: it reads the stored JSON through ReadPreference, or seeds the table
 * from the skill blueprints when that yields null. GetSkill lists the table, UpSkill lifts a
 * locked skill (level 0) to level 1 after taking its unlock items through the ItemHandler, and
 * Save writes the whole table back as JSON under the same preference key.
 */
using System.Collections.Generic;

using Common.Util;

using Blueprint.Factory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	public class SkillHandler : RequestHandler
	{
		/// <summary>
		/// Null until Load runs, so GetSkill and UpSkill throw if called before it.
		/// </summary>
		private Dictionary<int, Game.Skill.SkillData> currentSkillData = null;

		// STATIC VARIATRION
		private static Dictionary<string, int> enumDic = null;

		public SkillHandler() { storageKey = "skill"; }

		public override bool Handle(string key, Request request)
		{
			if (key == null)
			{
				return false;
			}
			if (enumDic == null)
			{
				// Built on the first request and shared by all instances; a key not in it makes
				// Handle return false.
				enumDic = new Dictionary<string, int>(2)
				{
					{"get_skill",0},
					{"up_skill",1}
				};
			}
			int enumValue;
			if (enumDic.TryGetValue(key, out enumValue))
			{
				switch (enumValue)
				{
					case 0:
						GetSkill(request);
						break;
					case 1:
						UpSkill(request);
						break;
					default:
						return false;
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		public override void Load(string _XMLData)
		{
			string data = ReadPreference(_XMLData);

			currentSkillData =
				JsonConvert.DeserializeObject<Dictionary<int, Game.Skill.SkillData>>(data);
			// when player's first playing
			if (currentSkillData == null)
			{
				currentSkillData = new Dictionary<int, Game.Skill.SkillData>();

				Game.Skill.SkillInfo skillInfo = Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo;
				IBlueprint[] skillBlueprintList = skillInfo.SkillBlueprintList();
				// One entry per blueprint at level 1, or at 0 (locked) for a skill learned from a
				// book. A blueprint that is not a SkillDescription, or a repeated id, throws.
				foreach (IBlueprint blueprint in skillBlueprintList)
				{
					Game.Skill.SkillDescription description = (Game.Skill.SkillDescription)blueprint;
					currentSkillData.Add(description.id, new Game.Skill.SkillData());
					currentSkillData[description.id].level = description.unlockItemId > 0 ? 0 : 1;
				}
			}
		}

		public override void Save(string _XMLData)
		{
			WritePreference(_XMLData, JsonConvert.SerializeObject(currentSkillData));
		}

		/// <summary>
		/// True for a skill with no unlock item (id 0 or below); otherwise true only if
		/// ItemHandler's Take removes the first level's unlockCost of that item, so a failed take
		/// leaves the skill locked.
		/// </summary>
		private bool UnlockItemsTaken(int id)
		{
			Game.Skill.SkillDescription skill = (Game.Skill.SkillDescription)Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(id);
			return skill.unlockItemId <= 0 || Handler<ItemHandler>().Take(skill.unlockItemId, skill.levels[0].unlockCost);
		}

		private void GetSkill(Request _request)
		{
			JObject jo = new JObject();
			JArray ja = new JArray();

			// Each entry becomes its SkillData's JSON with the key added as "id", so key 7 gives
			// {..., "id": 7}.
			foreach (var sd in currentSkillData)
			{
				JObject jo_sd = JObject.FromObject(sd.Value);
				jo_sd.Add("id", sd.Key);

				ja.Add(jo_sd);
			}

			jo.Add("list", ja);
			
			_request.HandleResponse(jo);
		}

		private void UpSkill(Request request)
		{
			JObject param = request.RawPayload;

			int id = param.Value<int>("id");
			bool result = false;

			if (!currentSkillData.ContainsKey(id))
			{
				Logger.LogError("<color=red>invalid id! please check " + request.RawPayload, LoggerCategory.NO_CATEGORY);
			}
			else
			{
				if ((int)currentSkillData[id].level > 0)
				{
					Logger.LogError(
						"<color=red>skill is already open!! - " + request.RawPayload, LoggerCategory.NO_CATEGORY);
				}
				// A skill learned from a book takes the books of its first level out of the
				// inventory; without them it stays locked.
				else if (UnlockItemsTaken(id))
				{
					currentSkillData[id].level = 1;
					result = true;
				}
			}

			// The answer always carries the id and the result; result stays false for an unknown
			// id, an open skill or untaken items, and the first two are only logged.
			JObject response = new JObject();
			response.Add("id", id);
			response.Add("result", result);

			request.HandleResponse(response);
		}
	}
}
