using Blueprint.Factory;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Server.DServer
{
	public class LootInstance
	{
		private readonly LootBlueprint blueprint;

		public LootInstance(LootBlueprint _LootBlueprint)
		{
			blueprint = _LootBlueprint;
		}

		/// <summary>
		/// The loot of the table's entry for its dungeon (else its first entry): its currencies,
		/// mana between its bounds, and each item and cubelet group drawn by its chance at the
		/// difficulty (_Level; a higher one takes the last chance). The hero's class (_ShipClass)
		/// takes no part: the tables hold no loot bound to a class.
		/// </summary>
		public Game.Loot.LootData BuildLootData(int _Level, int _ShipClass)
		{
			Game.Loot.LootData lootData = new Game.Loot.LootData();
			// Currencies is set after Clear, so the result always carries an empty, non-null
			// currency list.
			lootData.Clear();

			// create empty loot data
			lootData.currencies = new List<Common.Material.Currency>();

			DungeonLoot loot = System.Array.Find(blueprint.dungeons, d => d.dungeon_id == blueprint.id) ?? blueprint.dungeons[0];
			lootData.currencies = (loot.currencies ?? new List<Currency>()).ConvertAll(c => new Common.Material.Currency((Common.Item.CURRENCY_IDs)c.id, c.amount));
			System.Predicate<LootItem> drawn = item => Random.value < item.probability[Mathf.Min(_Level, item.probability.Count - 1)];
			lootData.items = (loot.items ?? new List<LootItem>()).FindAll(drawn)
				.ConvertAll(item => new Common.Material.Item(item.id, 1));
			// A cubelet group names the item of its cubelets' kind and tier.
			lootData.cubelets = (loot.cubelet_groups ?? new List<LootItem>()).FindAll(drawn)
				.ConvertAll(cubelet => ((Common.Item.ItemBlueprint)Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(cubelet.id)).cubeletItemAttributes)
				.ConvertAll(kind => new Common.Material.Cubelet(kind.type, kind.tier, 1));
			lootData.mana = Random.Range(loot.mana_min, loot.mana_max + 1);
			return lootData;
		}
	}

	public class LootHandler : RequestHandler
	{
		// STATIC VARIATRION
		private static Dictionary<string, int> dicToClass = null;
		private static LootFactory lootFacotry = null;

		public LootHandler() 
		{ 
			storageKey = "loot"; 
		}

		/// <summary>
		/// Loot keeps nothing in preferences, so Load and Save do nothing under "loot".
		/// </summary>
		public override void Load(string _XMLData) 
		{
		}

		public override void Save(string _XMLData)
		{
		}

		public override bool Handle(string key, Request request)
		{
			if (key == null)
			{
				return false;
			}
			// The key table is static, built on the first call and shared by all instances; null
			// or unknown keys return false.
			if (dicToClass == null)
			{
				dicToClass = new Dictionary<string, int>(1)
				{
					{"to_get_loot",0},
					{"to_add_loot",1}
				};
			}
			int enumValue;
			if (dicToClass.TryGetValue(key, out enumValue))
			{
				switch (enumValue)
				{
					case 0:
						BootToGetLoot(request);
						break;

					case 1:
						AddLoot(request);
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

		private void BootToGetLoot(Request request)
		{
			// The factory is created and initialised once, on the first loot request.
			if (lootFacotry == null)
			{
				lootFacotry = new LootFactory();
				lootFacotry.LoadBlueprint();
			}

			JObject param = request.RawPayload;
			// Throws if Key, Level or ShipClass is missing or not an integer, or if the instance
			// is not a LootInstance.
			LootInstance loot_instance = (LootInstance)lootFacotry.GetInstance((int)param["Key"]);

			request.HandleResponse(JObject.FromObject(loot_instance.BuildLootData((int)param["Level"], (int)param["ShipClass"])));
		}

		/// <summary>
		/// What a pickup gave the player (its "currencies" and "items", each an id and an
		/// amount) goes into the wallet and the inventory; the answer is the loot added.
		/// </summary>
		private void AddLoot(Request request)
		{
			Handler<InventoryHandler>().Add(request.RawPayload.Value<JArray>(DataKeys.LOOT_CURRENCIES));
			Handler<ItemHandler>().Add(request.RawPayload.Value<JArray>(DataKeys.LOOT_ITEMS));
			request.HandleResponse(request.RawPayload);
		}
	}
}
