using Common.Material;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Dungeon
{
	/// <summary>
	/// Buying a dungeon vendor slot's item: the server takes the price from the wallet and puts the
	/// item into the inventory, then the game does the same.
	/// </summary>
	public class DungeonVendorPurchase : CreateableFromMaterial
	{
		public const string Command = "dungeon/vendorBuy";

		private DungeonVendorSlot slot;

		public void Init(DungeonVendorSlot slot)
		{
			this.slot = slot;
			materials.currencies.Clear();
			materials.currencies.Add(new Material.Currency(slot.currency, slot.price));
		}

		/// <summary>Only with the price in the wallet.</summary>
		public override bool CanUpgrade()
		{
			return ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(slot.currency, slot.price);
		}

		public override void SendUpgradeRequest()
		{
			GameServer.Send(Command, JObject.FromObject(slot), ServerMatrixResponseParser, RequestType.Persistent, null);
		}

		public override bool TryParseResponse(JObject data)
		{
			return string.IsNullOrEmpty(data.Value<string>("error"));
		}

		public override void Execute()
		{
			ObjectManagerHub.Instance.InventoryManager.GetCurrencies().TakeCurrency(materials.currencies[0]);
			ObjectManagerHub.Instance.InventoryManager.GetInventory().AddByCategoryAndUpdateCount(slot.item_id, 1, false);
			base.Execute();
		}
	}
}
