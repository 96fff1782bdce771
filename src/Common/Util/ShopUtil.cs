using System;
using System.Collections.Generic;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Shop;
using Common.Store;
using Common.UI.Dialogs;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The shop screen's helpers: the tabs' icons, an offer's price button and the purchase of an
	/// offer, with the game's currencies on the game server or with money through the store.
	/// </summary>
	public static class ShopUtil
	{
		public const string TabIconPrefix = "shop_tab_";

		public static string GetIconForTabIndex(int tab)
		{
			return TabIconPrefix + tab;
		}

		/// <summary>
		/// Shows the price on the button: its label the cost (the old cost before it when
		/// discounted), its sprite the currency's icon.
		/// </summary>
		public static void SetIAPButtonCurrency(this GameObject button, CURRENCY_IDs currency, int cost, int originalCost)
		{
			UILabel label = button.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = originalCost > cost ? originalCost + " " + cost : cost.ToString();
			}
			UISprite icon = button.GetComponentInChildren<UISprite>();
			if (icon != null)
			{
				icon.spriteName = CurrencyUtil.GetCurrencyKey(currency);
			}
		}

		public static bool IsStarterPack(StoreItem item)
		{
			return item.starterPack || item.discoveryStarterPack;
		}

		/// <summary>
		/// Buys the offer: a store product goes to the store's purchase (onStarted hears it began);
		/// an offer the wallet cannot pay opens the missing currencies dialog; else the player
		/// confirms, and onBuy hears whether the server sold it.
		/// </summary>
		public static void AskForPurchasePermission(Slot slot, Action<bool> onBuy, Action<bool> onStarted, GameObject caller)
		{
			SlotData data = slot.GetSlotData();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			if (slot.IsStoreProduct())
			{
				StoreItem item = hub.StoreManager.FindItem(data.sku);
				onStarted(item != null);
				if (item != null)
				{
					hub.StoreManager.BuyItem(item);
				}
				return;
			}
			int missing = data.cost - hub.InventoryManager.GetCurrencies().GetAmount(data.currency);
			if (missing > 0)
			{
				hub.DialogManager.ShowDialog<MissingCurrenciesDataRef, MissingCurrenciesData>(DIALOG_TYPE.MISSING_CURRENCIES_DIALOG,
					new MissingCurrenciesData(new List<Currency> { new Currency(data.currency, missing) }), caller);
				onBuy(false);
				return;
			}
			PopUpUtil.ShowTwoButtonPopUp(slot.GetTitle(), TextUtil.FormatPair(CurrencyUtil.GetCurrencyLocalizedName(data.currency), TextUtil.FormatInteger(data.cost)),
				() => onBuy(false), () =>
				{
					onStarted(true);
					hub.ShopManager.Buy(slot, onBuy);
				}, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Confirm, PopUpUtil.ButtonType.Cancel, true, false);
		}
	}
}
