using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Village.Buildings;

namespace Server.DServer
{
	/// <summary>
	/// The village's buildings: each building's level and xp, by its id. A new player has every
	/// building of the building table at its first level. "upgrade" (upgradeBuilding, "level_id":
	/// the building's id) raises a building one level for that level's cost, once the keep stands
	/// at the level it requires.
	/// </summary>
	public class BuildingHandler : DataStorageHandler
	{
		public BuildingHandler()
		{
			storageKey = "building";
		}

		protected override JObject NewData()
		{
			JObject buildings = new JObject();
			foreach (BuildingBlueprint building in ObjectManagerHub.Instance.Static.BuildingInfo.GetBlueprints())
			{
				buildings[building.id.ToString()] = new JObject { { "level", (int)building.levels[0].level }, { "xp", 0 } };
			}
			return buildings;
		}

		public override bool Handle(string method, Request req)
		{
			switch (method)
			{
				case "all":
					JArray buildings = new JArray();
					foreach (JProperty building in Data.Properties())
					{
						buildings.Add(Building(int.Parse(building.Name)));
					}
					req.HandleResponse(new JObject { { "buildings", buildings } });
					return true;
				case "upgrade":
					// The day's dailies are given before the upgrade changes the level they are chosen by.
					Handler<QuestHandler>().GiveDailies();
					int id = req.RawPayload.Value<int>("level_id");
					BuildingBlueprint blueprint = ObjectManagerHub.Instance.Static.BuildingInfo.GetBlueprint(id) as BuildingBlueprint;
					BuildingLevel next = blueprint == null || Data[id.ToString()] == null ? null : blueprint.levels.Find(level => level.level == Level(id) + 1);
					if (next == null || Level((int)BUILDING_IDs.KEEP) < next.requiredKeepLevel || !Handler<InventoryHandler>().Pay(blueprint.currency, next.cost))
					{
						req.TryHandleError(Error("cannot upgrade building " + id));
						return true;
					}
					Data[id.ToString()]["level"] = (int)next.level;
					Handler<QuestHandler>().Progress(Common.Quest.QuestObjectiveType.UPGRADE_BUILDING, ((BUILDING_IDs)id).ToString(), (int)next.level, true);
					req.HandleResponse(new JObject { { "building", Building(id) } });
					return true;
				default:
					return base.Handle(method, req);
			}
		}

		/// <summary>
		/// Adds the xp of a craft to its workshop, which rises a level each time the xp reaches
		/// its level's required xp, as the game's Building.AddExperience does.
		/// </summary>
		public void AddXp(int id, int xp)
		{
			JToken building = Data[id.ToString()];
			BuildingLevel level;
			xp += building.Value<int>("xp");
			while ((level = ((BuildingBlueprint)ObjectManagerHub.Instance.Static.BuildingInfo.GetBlueprint(id)).levels.Find(l => l.level == Level(id))) != null && level.required_xp != -1 && xp >= level.required_xp)
			{
				xp -= level.required_xp;
				building["level"] = Level(id) + 1;
			}
			building["xp"] = xp;
		}

		public int Level(int id)
		{
			return Data[id.ToString()] == null ? 0 : Data[id.ToString()].Value<int>("level");
		}

		private JObject Building(int id)
		{
			JObject building = (JObject)Data[id.ToString()].DeepClone();
			building.AddFirst(new JProperty("id", id));
			return building;
		}
	}
}
