using Game.Arena;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The arena runs: each arena's best score and wave, by its id. A run starts at wave 1 and
	/// each completed wave brings the next; the game's data holds no wave table yet, so a wave
	/// names no enemy pattern and no loot.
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
				Data[arenaId] = new JObject { { "highest_score", 0 }, { "highest_wave", 0 } };
			}
			JObject record = (JObject)Data[arenaId];
			switch (method)
			{
				case "start":
					req.HandleResponse(new JObject
					{
						{ KeyNames.LIVES_REMAINING, Handler<HeroHandler>().OwnedCount() },
						{ KeyNames.ARENA_WAVE, Wave(1) }
					});
					return true;
				case "newWave":
					record["highest_wave"] = System.Math.Max(record.Value<int>("highest_wave"), param.Value<int>(KeyNames.WAVE_ID));
					req.HandleResponse(new JObject { { KeyNames.ARENA_WAVE, Wave(param.Value<int>(KeyNames.WAVE_ID) + 1) } });
					return true;
				case "close":
					// The run's score and the active hero's state (the closing request carries it).
					record["highest_score"] = System.Math.Max(record.Value<int>("highest_score"), param.Value<int>(KeyNames.ARENA_SCORE));
					if (param[RequestHandler.k_OwnedIndex] != null)
					{
						Handler<HeroHandler>().UpdateOwnedHeroes(param.Value<JArray>(RequestHandler.k_OwnedIndex));
					}
					req.HandleResponse((JObject)record.DeepClone());
					return true;
				default:
					return false;
			}
		}

		private JObject Wave(int id)
		{
			return new JObject { { "id", id }, { "next_wave_available", true }, { "loot", new JObject() } };
		}
	}
}
