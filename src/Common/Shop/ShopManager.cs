using System;
using System.Collections.Generic;
using Common.EventManagement;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Shop
{
	/// <summary>
	/// The game's shops as the game server lists them ("shop/get"); an offer paid with the game's
	/// currencies is bought on the server ("shop/buy"), and the wallet and backpack follow.
	/// </summary>
	public class ShopManager : ObjectWithDispatcher
	{
		public const string GetCommand = "shop/get";
		public const string BuyCommand = "shop/buy";

		private readonly Dictionary<int, Shop> shops = new Dictionary<int, Shop>();

		/// <summary>The offers with a daily limit that were bought today.</summary>
		private readonly HashSet<int> limitsReached = new HashSet<int>();

		public void RequestShops()
		{
			GameServer.Send(GetCommand, null, SetShops);
		}

		private void SetShops(JObject answer)
		{
			shops.Clear();
			foreach (JToken shop in answer.Value<JArray>("shops"))
			{
				Shop built = shop.ToObject<Shop>(JSONUtil.Settings);
				shops[built.GetID()] = built;
			}
		}

		/// <summary>The shop of the id; null while the server has not listed it.</summary>
		public Shop GetShop(int id)
		{
			Shop shop;
			shops.TryGetValue(id, out shop);
			return shop;
		}

		public void SetShopLimitStatus(int limitId)
		{
			limitsReached.Add(limitId);
		}

		/// <summary>
		/// Buys the offer on the server; once it is paid, its price leaves the wallet and what it
		/// grants reaches the player, and onDone hears whether it was bought.
		/// </summary>
		public void Buy(Slot slot, Action<bool> onDone)
		{
			JObject payload = new JObject { { "shop", slot.GetShop().GetID() }, { "slot", slot.GetSlotData().id } };
			GameServer.Send(BuyCommand, payload, answer =>
			{
				bool bought = answer["error"] == null;
				if (bought)
				{
					SlotData data = slot.GetSlotData();
					ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)data.currency, -data.cost);
					Loot loot = new Loot();
					loot.GetCurrencies().AddRange(data.result.currencies);
					loot.GetEquipables().AddRange(data.result.items);
					ObjectManagerHub.Instance.InventoryManager.IntegrateLoot(loot);
					Dispatcher.Dispatch(new ShopEvent(SHOP_EVENT_TYPE.UPDATE, slot.GetShop().GetID()));
				}
				onDone(bought);
			}, RequestType.Normal, answer => onDone(false));
		}
	}
}
