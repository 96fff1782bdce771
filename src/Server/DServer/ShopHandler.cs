using System.Linq;
using Common.Item;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
	/// <summary>
	/// The game's shops from the shop table (Data/Shop/shops): "get" lists them; "buy" (shop,
	/// slot) sells an offer paid with a game currency: its cost leaves the wallet and its
	/// currencies and items reach the player. An offer bought with money (a store product) is
	/// not sold here; a player who holds too little is refused.
	/// </summary>
	public class ShopHandler : RequestHandler
	{
		public const string ShopTable = "Data/Shop/shops";

		public ShopHandler()
		{
			storageKey = "shop";
		}

		public override void Load(string gameId)
		{
		}

		public override void Save(string gameId)
		{
		}

		private static JArray Shops()
		{
			return JArray.Parse(Resources.Load<TextAsset>(ShopTable).text);
		}

		public override bool Handle(string method, Request req)
		{
			switch (method)
			{
				case "get":
					req.HandleResponse(new JObject { { "shops", Shops() } });
					return true;
				case "buy":
					JObject shop = Shops().OfType<JObject>().FirstOrDefault(s => s.Value<int>("id") == req.RawPayload.Value<int>("shop"));
					JObject slot = shop == null ? null : shop.Value<JArray>("slots").OfType<JObject>().FirstOrDefault(s => s.Value<int>("id") == req.RawPayload.Value<int>("slot"));
					if (slot == null || !string.IsNullOrEmpty(slot.Value<string>("sku")) || !Handler<InventoryHandler>().Pay((CURRENCY_IDs)slot.Value<int>("currency"), slot.Value<int>("cost")))
					{
						req.HandleResponse(Error("cannot buy this offer"));
						return true;
					}
					JObject result = slot.Value<JObject>("result") ?? new JObject();
					Handler<InventoryHandler>().Add(result.Value<JArray>("currencies"));
					Handler<ItemHandler>().Add(result.Value<JArray>("items"));
					req.HandleResponse(new JObject { { "slot", slot } });
					return true;
				default:
					return false;
			}
		}
	}
}
