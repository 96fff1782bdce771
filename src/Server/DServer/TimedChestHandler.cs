using System.Linq;
using Common;
using Common.Item;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Village.TimedChests;

namespace Server.DServer
{
	/// <summary>
	/// The player's timed chests: for each chest of the table, the time (Unix seconds) from which
	/// it can be opened again; a new player's can be opened at once. "all" answers each chest's
	/// time left; "open" ("id") opens a chest whose time is up, for its price in skulls: each of its
	/// rewards is given by its chance, with all of its path's, and its time starts again.
	/// </summary>
	public class TimedChestHandler : DataStorageHandler
	{
		public TimedChestHandler()
		{
			storageKey = "timedchest";
		}

		protected override JObject NewData()
		{
			JObject chests = new JObject();
			foreach (TimedChestBlueprint chest in ObjectManagerHub.Instance.Static.TimedChestInfo.GetBlueprints())
			{
				chests[chest.id.ToString()] = 0;
			}
			return chests;
		}

		public override bool Handle(string method, Request req)
		{
			switch (method)
			{
				case "all":
					JArray chests = new JArray();
					foreach (JProperty chest in Data.Properties())
					{
						chests.Add(new JObject { { "id", int.Parse(chest.Name) }, { "timeLeft", TimeLeft(chest.Name) } });
					}
					req.HandleResponse(new JObject { { "chests", chests } });
					return true;
				case "open":
					Open(req);
					return true;
				default:
					return base.Handle(method, req);
			}
		}

		private void Open(Request req)
		{
			string id = req.RawPayload.Value<int>("id").ToString();
			TimedChestBlueprint chest = ObjectManagerHub.Instance.Static.TimedChestInfo.GetBlueprint(int.Parse(id)) as TimedChestBlueprint;
			if (chest == null || Data[id] == null || TimeLeft(id) > 0)
			{
				req.HandleResponse(Error("chest " + id + " cannot be opened yet"));
				return;
			}
			if (chest.premium && !Handler<InventoryHandler>().Pay(CURRENCY_IDs.SKULLS, chest.price))
			{
				req.HandleResponse(Error("not enough skulls"));
				return;
			}
			JArray given = new JArray();
			foreach (TimedChestReward reward in chest.rewards.FindAll(r => UnityEngine.Random.value < r.chance).Concat(chest.pathRewards))
			{
				if (reward.itemId >= 0)
					Handler<ItemHandler>().Add(reward.itemId, reward.amount);
				else
					Handler<InventoryHandler>().Add(reward.currency, reward.amount);
				given.Add(JObject.FromObject(reward));
			}
			Data[id] = System.DateTime.Now.ToUnixTimestamp() + chest.duration;
			req.HandleResponse(new JObject { { "rewards", given }, { "timeLeft", chest.duration } });
		}

		private int TimeLeft(string id)
		{
			return (int)System.Math.Max(0, Data.Value<long>(id) - System.DateTime.Now.ToUnixTimestamp());
		}
	}
}
