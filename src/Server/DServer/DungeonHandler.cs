using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The player's dungeons, per map ("dungeons": {"mapId": [info, ...]}), the best results of
	/// their wings, and dungeon keys. A new player has every dungeon of the game's progression
	/// data, the first of the first difficulty open, and a full stock of keys. A key comes back
	/// each refill period of the game's key settings, up to the stock's maximum. The dungeon
	/// vendor sells for the wallet.
	/// </summary>
	public class DungeonHandler : DataStorageHandler
	{
		private const string ResultsKey = "results";
		private const string RefillStartKey = "refill_start";
		private const string VendorTable = "Data/Dungeons/vendor";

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
			// A new player holds the most keys the refill brings.
			int keys = ObjectManagerHub.Instance.Static.PlayerSettings.DungeonKeys.max;
			return new JObject
			{
				{ DungeonManager.DungeonsKey, maps },
				{ ResultsKey, new JArray() },
				{ JsonConstants.DUNGEON_KEYS, new JObject { { JsonConstants.DUNGEON_KEY_AMOUNT, keys }, { JsonConstants.DUNGEON_KEY_MAX, keys }, { RefillStartKey, Now() } } }
			};
		}

		public override bool Handle(string method, Request req)
		{
			JObject param = req.RawPayload;
			JObject keys = RefillKeys();
			switch (method)
			{
				case "info":
					req.HandleResponse(Dungeons());
					return true;
				case "restoreKeys":
					// The keys are filled up to their maximum.
					keys[JsonConstants.DUNGEON_KEY_AMOUNT] = Math.Max(keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT), keys.Value<int>(JsonConstants.DUNGEON_KEY_MAX));
					goto case "keys";
				case "keys":
					req.HandleResponse(Keys(Dungeons()));
					return true;
				case "enter":
					// Entering spends the dungeon's keys on its map.
					int needed = ObjectManagerHub.Instance.Static.DungeonProgressionLoader.FindDungeonProgression(param.Value<int>(DungeonManager.DungeonIdKey), param.Value<int>(DungeonManager.MapIdKey)).torches_needed;
					if (keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT) < needed)
					{
						req.TryHandleError(Error("Not enough dungeon keys"));
						return true;
					}
					if (keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT) >= keys.Value<int>(JsonConstants.DUNGEON_KEY_MAX))
					{
						keys[RefillStartKey] = Now();
					}
					keys[JsonConstants.DUNGEON_KEY_AMOUNT] = keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT) - needed;
					req.HandleResponse(Keys(new JObject()));
					return true;
				case "highscore":
					req.HandleResponse(AddResult(param));
					return true;
				case "highscores":
					req.HandleResponse(Highscores(param));
					return true;
				case "vendor":
					req.HandleResponse(new JObject { { "slots", JArray.FromObject(VendorStock()) } });
					return true;
				case "vendorBuy":
					// The stock's item at the stock's price from the wallet; refused when not in stock, short or without room.
					DungeonVendorSlot slot = VendorStock().FirstOrDefault(s => s.item_id == param.Value<int>("item_id"));
					bool bought = slot != null && Handler<InventoryHandler>().GetAmount(slot.currency) >= slot.price && Handler<ItemHandler>().Add(slot.item_id, 1);
					if (bought)
					{
						Handler<InventoryHandler>().Pay(slot.currency, slot.price);
					}
					req.HandleResponse(bought ? new JObject { { "item_id", slot.item_id } } : new JObject { { "error", "vendor: not bought " + param["item_id"] } });
					return true;
				default:
					return base.Handle(method, req);
			}
		}

		/// <summary>The dungeon vendor's stock: its table's slots.</summary>
		private static DungeonVendorSlot[] VendorStock()
		{
			return JArray.Parse(UnityEngine.Resources.Load<UnityEngine.TextAsset>(VendorTable).text).ToObject<DungeonVendorSlot[]>();
		}

		/// <summary>
		/// The server's clock: the wall time it started at, run on by the game's clock
		/// (TimeUtil), which the client's keys refill by.
		/// </summary>
		private readonly long started = DateTime.Now.ToUnixTimestamp() - (long)TimeUtil.GetCurrentTime();

		public long Now()
		{
			return started + (long)TimeUtil.GetCurrentTime();
		}

		/// <summary>
		/// The stored keys with the refills due since the refill began; the refill starts anew
		/// once the stock is full.
		/// </summary>
		private JObject RefillKeys()
		{
			JObject keys = (JObject)Data[JsonConstants.DUNGEON_KEYS];
			long period = ObjectManagerHub.Instance.Static.PlayerSettings.DungeonKeys.replenish_time;
			long start = keys.Value<long>(RefillStartKey);
			int amount = keys.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT);
			while (amount < keys.Value<int>(JsonConstants.DUNGEON_KEY_MAX) && Now() - start >= period)
			{
				amount++;
				start += period;
			}
			keys[JsonConstants.DUNGEON_KEY_AMOUNT] = amount;
			keys[RefillStartKey] = amount < keys.Value<int>(JsonConstants.DUNGEON_KEY_MAX) ? start : Now();
			return keys;
		}

		/// <summary>The answer with the keys added, and the time the refill has run.</summary>
		private JObject Keys(JObject answer)
		{
			JObject keys = (JObject)Data[JsonConstants.DUNGEON_KEYS];
			answer[JsonConstants.DUNGEON_KEYS] = new JObject
			{
				{ JsonConstants.DUNGEON_KEY_AMOUNT, keys[JsonConstants.DUNGEON_KEY_AMOUNT] },
				{ JsonConstants.DUNGEON_KEY_MAX, keys[JsonConstants.DUNGEON_KEY_MAX] },
				{ JsonConstants.DUNGEON_TIME_OUTSTANDING, Now() - keys.Value<long>(RefillStartKey) }
			};
			return answer;
		}

		/// <summary>The dungeons per map and the best stars of their wings ("towerTotals").</summary>
		private JObject Dungeons()
		{
			JArray stars = new JArray(Data[ResultsKey].Select(r => new JObject
			{
				{ "dungeonId", r[DungeonManager.DungeonIdKey] }, { "difficultyId", r[DungeonManager.MapIdKey] }, { "wingId", r["wing"] }, { "stars", r["stars"] }
			}));
			return new JObject { { DungeonManager.DungeonsKey, Data[DungeonManager.DungeonsKey].DeepClone() }, { "towerTotals", stars } };
		}

		private JObject Info(int mapId, int dungeonId)
		{
			return (JObject)Data[DungeonManager.DungeonsKey][mapId.ToString()].First(i => i.Value<int>("id") == dungeonId);
		}

		/// <summary>
		/// A wing's result: its best stars and score are kept, the dungeon's best score and its
		/// stars over the wings follow, and once every wing of the dungeon has stars its next
		/// dungeons open; harder difficulties open by their unlock score. Answers the dungeons.
		/// </summary>
		private JObject AddResult(JObject result)
		{
			int mapId = result.Value<int>(DungeonManager.MapIdKey);
			int dungeonId = result.Value<int>(DungeonManager.DungeonIdKey);
			JArray results = (JArray)Data[ResultsKey];
			JToken best = results.FirstOrDefault(r => r.Value<int>(DungeonManager.MapIdKey) == mapId && r.Value<int>(DungeonManager.DungeonIdKey) == dungeonId && r.Value<int>("wing") == result.Value<int>("wing"));
			if (best == null)
			{
				results.Add(result.DeepClone());
			}
			else
			{
				best["stars"] = Math.Max(best.Value<int>("stars"), result.Value<int>("stars"));
				best["score"] = Math.Max(best.Value<int>("score"), result.Value<int>("score"));
			}
			JToken[] wings = results.Where(r => r.Value<int>(DungeonManager.MapIdKey) == mapId && r.Value<int>(DungeonManager.DungeonIdKey) == dungeonId).ToArray();
			JObject info = Info(mapId, dungeonId);
			info["highscore"] = wings.Max(r => r.Value<int>("score"));
			info["star_rating"] = wings.Sum(r => r.Value<int>("stars"));
			DungeonBlueprint blueprint = (DungeonBlueprint)ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(dungeonId);
			if (wings.Length >= blueprint.trials)
			{
				foreach (int next in info["next_dungeons"].Values<int>())
				{
					Info(mapId, next)["unlocked"] = true;
				}
			}
			// A dungeon's harder difficulties open on their maps once the best scores of the
			// dungeons with a star add up to their unlock score.
			int total = ((JObject)Data[DungeonManager.DungeonsKey]).Properties().SelectMany(map => map.Value).Where(i => i.Value<int>("star_rating") > 0).Sum(i => i.Value<int>("highscore"));
			foreach (DungeonBlueprint dungeon in ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprints())
			{
				foreach (DungeonDifficultyLevel level in dungeon.difficultyLevels.Skip(1).Where(l => total >= l.unlockScore))
				{
					JToken harder = Data[DungeonManager.DungeonsKey][level.id.ToString()]?.FirstOrDefault(i => i.Value<int>("id") == dungeon.id);
					if (harder != null)
					{
						harder["unlocked"] = true;
					}
				}
			}
			return Dungeons();
		}

		/// <summary>
		/// The highscores of a dungeon at a difficulty, or of all dungeons at it (their best scores
		/// added), from the rank asked for: over the players this server keeps (global) and over
		/// the player and the player's friends; the top heroes are the ranked players' best heroes.
		/// </summary>
		private JObject Highscores(JObject param)
		{
			JArray global = Highscores(Handler<HeroHandler>().Players(), param);
			JArray friends = Highscores(Handler<PlayerHandler>().Friends().Append(player), param);
			return new JObject { { "global", global }, { "friends", friends }, { "top_heroes", TopHeroes(global) }, { "friends_top_heroes", TopHeroes(friends) } };
		}

		private JArray Highscores(IEnumerable<string> players, JObject param)
		{
			int mapId = param.Value<int>("difficulty");
			int? dungeonId = param.Value<int?>(DungeonManager.DungeonIdKey);
			var scores = players.Distinct().Select(p => new KeyValuePair<string, int>(p, DataOf(p)[ResultsKey]
				.Where(r => r.Value<int>(DungeonManager.MapIdKey) == mapId && (dungeonId == null || r.Value<int>(DungeonManager.DungeonIdKey) == dungeonId))
				.GroupBy(r => r.Value<int>(DungeonManager.DungeonIdKey)).Sum(g => g.Max(r => r.Value<int>("score")))));
			return new JArray(Ranking(scores.Where(s => s.Value > 0).OrderByDescending(s => s.Value)).Skip(param.Value<int?>("from").GetValueOrDefault()));
		}

		private static JArray TopHeroes(JArray ranking)
		{
			return new JArray(ranking.Select(entry => Handler<HeroHandler>().TopHero(entry.Value<string>("user_id"))).Where(hero => hero != null)
				.Select(hero => JObject.FromObject(hero, JSONUtil.AllowIntegerEnumSerializer)));
		}
	}
}
