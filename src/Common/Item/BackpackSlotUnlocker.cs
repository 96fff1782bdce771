using Common.Material;
using Common.ObjectManager;
using Common.Util;

using Newtonsoft.Json.Linq;
using Server;
namespace Common.Item
{
    /// <summary>
    /// Backpack slot upgrade priced in skulls. The server may replace the price and slot count
    /// before the unlock.
    /// </summary>
    public class BackpackSlotUnlocker : CreateableFromMaterial
    {
        private InventorySlotUnlock blueprint;
        private int additionalSlots;

        public BackpackSlotUnlocker(InventorySlotUnlock unlockBP)
        {
            SetUnlock(unlockBP);
        }

        public void SetUnlock(InventorySlotUnlock unlockBP)
        {
            blueprint = unlockBP;
            additionalSlots = unlockBP.additional_slots;
            SetPriceSkulls(blueprint.price);
        }

        public override void SendUnlockRequest()
        {
            // Asks the server for the current slot price. ApplyResponse handles the reply.
            Request request = GameServer.Send(Request.getSlotUpgradePriceCommand, null, ResponseHandler, RequestType.Retryable, null);
        }

        public override bool ApplyResponse(JObject data)
        {
            string text = data.Value<string>("error");
            // On an error the price and slot count are left unchanged, and false is returned.
            if (!string.IsNullOrEmpty(text))
            {
                Logger.LogError(text, LoggerCategory.NO_CATEGORY);
                return false;
            }
            SetPriceSkulls(data.Value<int>("slotPrice"));
            additionalSlots = data.Value<int>("additionalSlotCount");
            return true;
        }

        public override void ApplyUnlock()
        {
            // SetPriceSkulls always leaves exactly one currency, so entry 0 is the skull price.
            ObjectManagerHub.Instance.Currencies.SubstractAmount(upgradePrice.currencies[0].amount);
            bool success = ObjectManagerHub.Instance.Inventory.Remove(this);
            ObjectManagerHub.Instance.Inventory.GetBackpackInventory().IncreaseTotalSlots(additionalSlots);
            base.ApplyUnlock();
        }

        private void SetPriceSkulls(int price)
        {
            // Clearing first keeps the price to a single skull entry, even after repeated updates.
            upgradePrice.currencies.Clear();
            upgradePrice.currencies.Add(new Material.Currency(CURRENCY_IDs.SKULLS, price));
        }
    }
}
