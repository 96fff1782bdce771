using System;
using Common.Item;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The player's wallet: the amount held of each currency, by its number. A new player holds
	/// none. "get" answers every currency with its amount and cap.
	/// </summary>
	public class InventoryHandler : DataStorageHandler
	{
		public InventoryHandler()
		{
			storageKey = "inventory";
		}

		protected override JObject NewData()
		{
			return new JObject();
		}

		public override bool Handle(string method, Request req)
		{
			if (method != "get")
			{
				return base.Handle(method, req);
			}
			JArray currencies = new JArray();
			foreach (CURRENCY_IDs id in Enum.GetValues(typeof(CURRENCY_IDs)))
			{
				// No currency has a cap in the game's data (-1: none).
				currencies.Add(new JObject { { "id", (int)id }, { "amount", GetAmount(id) }, { "cap", -1 } });
			}
			req.HandleResponse(new JObject { { "currencies", currencies } });
			return true;
		}

		public int GetAmount(CURRENCY_IDs id)
		{
			return Data.Value<int?>(((int)id).ToString()) ?? 0;
		}

		public void Add(CURRENCY_IDs id, int amount)
		{
			Data[((int)id).ToString()] = GetAmount(id) + amount;
			// A gain of skulls counts for the quests that ask for one.
			if (id == CURRENCY_IDs.SKULLS && amount > 0)
			{
				Handler<QuestHandler>().Progress(Common.Quest.QuestObjectiveType.GAIN_CURRENCY, id.ToString(), amount);
			}
		}

		/// <summary>Adds each currency of the list (its id and amount); none without a list.</summary>
		public void Add(JArray currencies)
		{
			foreach (JToken currency in currencies ?? new JArray())
			{
				Add((CURRENCY_IDs)currency.Value<int>("id"), currency.Value<int>("amount"));
			}
		}

		/// <summary>
		/// Pays the amount; nothing is paid (false) when the player holds less.
		/// </summary>
		public bool Pay(CURRENCY_IDs id, int amount)
		{
			if (GetAmount(id) < amount)
			{
				return false;
			}
			Add(id, -amount);
			return true;
		}
	}
}
