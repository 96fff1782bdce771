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
		public LootInstance(LootBlueprint _LootBlueprint)
		{

		}

		public Game.Loot.LootData BuildLootData(int _Level, int _ShipClass)
		{
			Game.Loot.LootData lootData = new Game.Loot.LootData();
			// Currencies is set after Clear, so the result always carries an empty, non-null
			// currency list.
			lootData.Clear();

			// create empty loot data
			lootData.currencies = new List<Common.Material.Currency>();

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
					{"to_get_loot",0}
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
	}
}
