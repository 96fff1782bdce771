using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Item
{
	/// <summary>
	/// Sells items of an inventory to the game server (item/sell): each added item, one of it, for
	/// its sell value in gold. The items leave the inventory and the gold reaches the wallet when
	/// the server has taken them; then the removed listener is told.
	/// </summary>
	public class ItemSeller
	{
		private readonly Inventory inventory;

		private readonly List<Item> items = new List<Item>();

		private EventDelegate.Callback onItemRemoved;

		public ItemSeller(Inventory inventory)
		{
			this.inventory = inventory;
		}

		public void AddItem(Item item)
		{
			items.Add(item);
		}

		public void SetItemRemovedListener(EventDelegate.Callback listener)
		{
			onItemRemoved = listener;
		}

		/// <summary>
		/// Sells the one item at once.
		/// </summary>
		public void SellItem(Item item)
		{
			AddItem(item);
			SellItems();
		}

		public void SellItems()
		{
			JObject payload = new JObject();
			GameServer.Send("item/sell", payload, SellDataChanged(payload), RequestType.Normal, null);
		}

		/// <summary>
		/// Writes the items to sell into the payload ("sell": each item's id, the GUID of a crafted
		/// item, and the count); the returned callback applies the sale.
		/// </summary>
		public ServerCallback SellDataChanged(JObject payload)
		{
			JArray sold = new JArray();
			foreach (Item item in items)
			{
				EquipableItem equipable = item as EquipableItem;
				sold.Add(new JObject { { "itemId", item.dataId }, { "itemGuid", equipable != null ? equipable.GetUID() : string.Empty }, { "count", 1 } });
			}
			payload["sell"] = sold;
			return OnSold;
		}

		private void OnSold(JObject answer)
		{
			if (answer["error"] != null)
			{
				Logger.LogError(answer.Value<string>("error"), LoggerCategory.NO_CATEGORY);
				return;
			}
			foreach (Item item in items)
			{
				inventory.RemoveItem(item, 1, false);
			}
			items.Clear();
			ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)CURRENCY_IDs.GOLD, answer.Value<int>("gold"));
			if (onItemRemoved != null)
			{
				onItemRemoved();
			}
		}
	}
}
