/*
 * Opens the shop dialog for a configured shop id, and queues the three shop-entry banners after
 * it.
 */
using Server;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using Common.Dungeon;
using Common.UI;
using Common.UI.Dialogs;
using Common.UI.Manager;
using Common.EventManagement;
using Common.Banner;
using Common.Shop;
using UnityEngine;

namespace UIManagement
{
	public class UIShopTrigger : UIDialogTrigger
	{
		public int shopId;

		/// <summary>
		/// The shop is resolved on click and stays null until OnClicked has run.
		/// </summary>
		private Common.Shop.Shop shop;

		protected override void SpawnDialog()
		{
			// If the game server is not ready, neither the dialog nor the banners appear.
			if (GameServer.IsReady)
			{
				// The dialog opens in the DailyOffer state for the shop stored by OnClicked.
				UIExtension.ShowDialog<ShopData, ShopAndState>(this, DIALOG_TYPE.SHOP_DIALOG, new ShopAndState(ShopViewModel.State.DailyOffer, shop, -1), gameObject);
				ObjectManagerHub.Instance.BannerManager.ShowSequence(new List<BannerPlacement>{BannerPlacement.EnterShop1, BannerPlacement.EnterShop2, BannerPlacement.EnterShop3}, null, false);
			}
		}

		protected override void OnClicked()
		{
			shop = ObjectManagerHub.Instance.ShopManager.GetShop(shopId);
		}
	}
}
