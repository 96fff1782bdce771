using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The player's dungeons, per map ("dungeons": {"mapId": [info, ...]}), and dungeon keys. A new
	/// player has every dungeon of the game's progression data, the first of the first difficulty
	/// open, and no keys (the game's data sets none). The dungeon vendor sells for the wallet.
	/// </summary>
	public class DungeonHandler : DataStorageHandler
	{
		public DungeonHandler()
		{
			storageKey = "dungeon";
		}

		protected override JObject NewData()
		{
			DungeonProgressionLoader progression = ObjectManagerHub.Instance.Static.DungeonProgressionLoader;
			DungeonProgression first = progression.GetFirstDungeonForDifficulty(DungeonDifficulty.Normal);
			JObject maps = new JObject();
			foreach (DungeonProgressionPerDifficulty map in progression.GetBlueprints())
			{
				JArray infos = new JArray();
				for (int i = 0; i < map.dungeons.Length; i++)
				{
					DungeonInfo info = new DungeonInfo();
					info.id = map.dungeons[i].dungeon_id;
					info.unlocked = map.dungeons[i] == first;
					info.next_dungeons = i + 1 < map.dungeons.Length ? new[] { map.dungeons[i + 1].dungeon_id } : new int[0];
					infos.Add(JObject.FromObject(info));
				}
				maps[map.id.ToString()] = infos;
			}
			return new JObject
			{
				{ DungeonManager.DungeonsKey, maps },
				{ JsonConstants.DUNGEON_KEYS, new JObject { { JsonConstants.DUNGEON_KEY_AMOUNT, 0 }, { JsonConstants.DUNGEON_KEY_MAX, 0 } } }
			};
		}

		public override bool Handle(string method, Request req)
		{
			JObject keys = (JObject)Data[JsonConstants.DUNGEON_KEYS];
			switch (method)
			{
				case "info":
					req.HandleResponse(new JObject { { DungeonManager.DungeonsKey, Data[DungeonManager.DungeonsKey].DeepClone() } });
					return true;
				case "restoreKeys":
					// The keys are filled up to their maximum.
					keys[JsonConstants.DUNGEON_KEY_AMOUNT] = System.Math.Max(keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT), keys.Value<int>(JsonConstants.DUNGEON_KEY_MAX));
					goto case "keys";
				case "keys":
					JObject answer = new JObject { { JsonConstants.DUNGEON_KEYS, keys.DeepClone() }, { DungeonManager.DungeonsKey, Data[DungeonManager.DungeonsKey].DeepClone() } };
					answer[JsonConstants.DUNGEON_KEYS][JsonConstants.DUNGEON_TIME_OUTSTANDING] = 0;
					req.HandleResponse(answer);
					return true;
				case "vendorBuy":
					// The vendor's item for its price from the wallet; refused when short or without room.
					JObject slot = req.RawPayload;
					Common.Item.CURRENCY_IDs currency = (Common.Item.CURRENCY_IDs)slot.Value<int>("currency");
					int price = slot.Value<int>("price");
					bool bought = Handler<InventoryHandler>().GetAmount(currency) >= price && Handler<ItemHandler>().Add(slot.Value<int>("item_id"), 1);
					if (bought)
					{
						Handler<InventoryHandler>().Pay(currency, price);
					}
					req.HandleResponse(bought ? new JObject { { "item_id", slot["item_id"] } } : new JObject { { "error", "vendor: not bought " + slot["item_id"] } });
					return true;
				default:
					return base.Handle(method, req);
			}
		}
	}
}
