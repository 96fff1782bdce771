using System.Collections.Generic;
using System.Linq;
using Common.Util;
using Game.Arena;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
	/// <summary>
	/// The arena runs: each arena's best score, wave and time, by its id. A run starts at the first
	/// wave of the arena's wave table (the game's arena table) and each completed wave brings the
	/// next; after the last there is none, and the run is over.
	/// </summary>
	public class ArenaHandler : DataStorageHandler
	{
		public ArenaHandler()
		{
			storageKey = "arena";
		}

		protected override JObject NewData()
		{
			return new JObject();
		}

		public override bool Handle(string method, Request req)
		{
			JObject param = req.RawPayload;
			string arenaId = param == null ? null : param.Value<string>(KeyNames.ARENA_ID);
			if (arenaId == null)
			{
				return base.Handle(method, req);
			}
			if (Data[arenaId] == null)
			{
				Data[arenaId] = new JObject { { "highest_score", 0 }, { "highest_wave", 0 }, { "best_time", 0 } };
			}
			JObject record = (JObject)Data[arenaId];
			switch (method)
			{
				case "start":
					req.HandleResponse(new JObject
					{
						{ KeyNames.LIVES_REMAINING, Handler<HeroHandler>().LivingCount() },
						{ KeyNames.ARENA_WAVE, Wave(arenaId, 0) }
					});
					return true;
				case "newWave":
					record["highest_wave"] = System.Math.Max(record.Value<int>("highest_wave"), param.Value<int>(KeyNames.WAVE_ID));
					// The wave won: its loot goes into the wallet and the inventory.
					JObject loot = Wave(arenaId, param.Value<int>(KeyNames.WAVE_ID)).Value<JObject>("loot");
					Handler<InventoryHandler>().Add(loot.Value<JArray>(DataKeys.LOOT_CURRENCIES));
					Handler<ItemHandler>().Add(loot.Value<JArray>(DataKeys.LOOT_ITEMS));
					req.HandleResponse(new JObject { { KeyNames.ARENA_WAVE, Wave(arenaId, param.Value<int>(KeyNames.WAVE_ID) + 1) } });
					return true;
				case "close":
					// The run's score and time, and the active hero's state (the closing request
					// carries it).
					if (param.Value<int>(KeyNames.ARENA_SCORE) > record.Value<int>("highest_score"))
					{
						record["highest_score"] = param.Value<int>(KeyNames.ARENA_SCORE);
						record["best_time"] = param.Value<int>(KeyNames.TOTAL_TIME);
					}
					if (param[RequestHandler.k_OwnedIndex] != null)
					{
						Handler<HeroHandler>().UpdateOwnedHeroes(param.Value<JArray>(RequestHandler.k_OwnedIndex));
					}
					req.HandleResponse((JObject)record.DeepClone());
					return true;
				case "highscore":
					// The player's standing among the players this server keeps who scored in the
					// arena (by best score; unranked before scoring), and their waves and times.
					List<KeyValuePair<string, JObject>> ranked = Handler<HeroHandler>().Players()
						.Select(p => new KeyValuePair<string, JObject>(p, DataOf(p)[arenaId] as JObject))
						.Where(r => r.Value != null && r.Value.Value<int>("highest_score") > 0).OrderByDescending(r => r.Value.Value<int>("highest_score")).ToList();
					int rank = ranked.FindIndex(r => r.Key == player);
					JObject answer = (JObject)record.DeepClone();
					answer["rank"] = rank < 0 ? -1 : rank + 1;
					answer["wave_leaderboard"] = Ranking(ranked.Select(r => new KeyValuePair<string, int>(r.Key, r.Value.Value<int>("highest_wave") + 1)).OrderByDescending(r => r.Value));
					answer["time_leaderboard"] = Ranking(ranked.Select(r => new KeyValuePair<string, int>(r.Key, r.Value.Value<int>("best_time"))).OrderBy(r => r.Value));
					req.HandleResponse(answer);
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The wave of the arena's wave table (its loot with it) with its place (from 0); null past
		/// the last wave.
		/// </summary>
		private JObject Wave(string arenaId, int index)
		{
			JToken arena = JArray.Parse(ResourceUtil.Load<TextAsset>(ArenaManager.ArenaTable).text).First(a => a.Value<string>("id") == arenaId);
			JArray waves = (JArray)arena["waves"];
			if (index >= waves.Count)
			{
				return null;
			}
			JObject wave = (JObject)waves[index].DeepClone();
			wave["next_wave_available"] = index + 1 < waves.Count;
			return wave;
		}
	}
}
