using Common.Item;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Village.Familytree;

namespace Server.DServer
{
	/// <summary>
	/// The family tree: the upgrades spent on each trait path, by the path's id. Every path of the
	/// game's data starts with none; the next upgrade costs the path's base price in souls,
	/// multiplied by its pricing factor for each upgrade spent.
	/// </summary>
	public class FamilyTreeHandler : DataStorageHandler
	{
		public FamilyTreeHandler()
		{
			storageKey = "family";
		}

		protected override JObject NewData()
		{
			return new JObject();
		}

		public override bool Handle(string method, Request req)
		{
			switch (method)
			{
				case "get":
					JArray paths = new JArray();
					foreach (TraitPathBlueprint path in ObjectManagerHub.Instance.Static.TraitPathFactory.GetBlueprints())
					{
						paths.Add(JObject.FromObject(PathData(path)));
					}
					req.HandleResponse(new JObject { { "paths", paths } });
					return true;
				case "upgrade":
					int pathId = req.RawPayload.Value<int>("path_id");
					TraitPathBlueprint blueprint = ObjectManagerHub.Instance.Static.TraitPathFactory.GetBlueprint(pathId) as TraitPathBlueprint;
					if (blueprint == null || !Handler<InventoryHandler>().Pay(CURRENCY_IDs.SOULS, PathData(blueprint).price_of_next_upgrade))
					{
						req.TryHandleError(Error("cannot upgrade path " + pathId));
						return true;
					}
					Data[pathId.ToString()] = PathData(blueprint).upgrades_spent + 1;
					Handler<HeroHandler>().RaiseAttribute((ITEM_EFFECT_TYPE)System.Enum.Parse(typeof(ITEM_EFFECT_TYPE), blueprint.attribute, true), blueprint.attribute_increase);
					req.HandleResponse(JObject.FromObject(PathData(blueprint)));
					return true;
				default:
					return base.Handle(method, req);
			}
		}

		private TraitPathData PathData(TraitPathBlueprint path)
		{
			TraitPathData data = new TraitPathData();
			data.path_id = path.id;
			data.upgrades_spent = Data.Value<int?>(path.id.ToString()) ?? 0;
			data.price_of_next_upgrade = (int)(path.base_price * System.Math.Pow(path.pricing_factor, data.upgrades_spent));
			return data;
		}
	}
}
