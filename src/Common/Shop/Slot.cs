using Common.UI.Dialogs;
using Common.Util;

namespace Common.Shop
{
	/// <summary>
	/// An offer as the shop screen shows it: its shop and its data.
	/// </summary>
	public class Slot
	{
		private readonly Shop shop;

		private readonly SlotData data;

		public Slot(Shop shop, SlotData data)
		{
			this.shop = shop;
			this.data = data;
		}

		public Shop GetShop()
		{
			return shop;
		}

		public SlotData GetSlotData()
		{
			return data;
		}

		/// <summary>The offer's item: its sprite name and the localization key of its name.</summary>
		public string GetItemID()
		{
			return data.itemId;
		}

		public string GetTitle()
		{
			return LocaUtil.Localize(data.title);
		}

		/// <summary>Bought with money through the platform store.</summary>
		public bool IsStoreProduct()
		{
			return !string.IsNullOrEmpty(data.sku);
		}

		public InfoData GetInfoText()
		{
			return new InfoData { header = GetTitle(), text = LocaUtil.Localize(data.itemId + LocaUtil.DescSuffix) };
		}
	}
}
