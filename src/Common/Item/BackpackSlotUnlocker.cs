/*
 * A buyable backpack expansion priced in skulls. The price and extra slot count start from an
 * InventorySlotUnlock blueprint and can be refreshed from a server price request through
 * TryParseResponse. Execute then pays the price, runs the inventory raffle, enlarges the inventory
 * by the slot count and finishes with the base Execute.
 */
using Common.Material;
using Common.ObjectManager;
using Common.Util;

using Newtonsoft.Json.Linq;
using Server;
namespace Common.Item
{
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
            // The blueprint price becomes the single skulls entry in materials, replacing any
            // earlier price.
            SetPriceSkulls(blueprint.price);
        }

        public override void SendUpgradeRequest()
        {
            // Sends the slot price command with no payload and retries on failure.
            Request request = GameServer.Send(Request.getSlotUpgradePriceCommand, null, ServerMatrixResponseParser, RequestType.Retryable, null);
        }

        public override bool TryParseResponse(JObject data)
        {
            // A non-empty "error" field is logged, and the price and slot count stay as they were.
            string text = data.Value<string>("error");
            if (!string.IsNullOrEmpty(text))
            {
                Logger.LogError(text, LoggerCategory.NO_CATEGORY);
                return false;
            }
            // The server values replace the blueprint ones, so Execute uses the latest quoted
            // price and slot count.
            SetPriceSkulls(data.Value<int>("slotPrice"));
            additionalSlots = data.Value<int>("additionalSlotCount");
            return true;
        }

        public override void Execute()
        {
            // Pays currencies[0], which is the only entry SetPriceSkulls leaves in the list.
            ObjectManagerHub.Instance.InventoryManager.GetCurrencies().TakeCurrency(materials.currencies[0]);
            bool success = ObjectManagerHub.Instance.InventoryManager.Raffle(this);
            ObjectManagerHub.Instance.InventoryManager.GetInventory().IncreaseTotalSlots(additionalSlots);
            base.Execute();
        }

        private void SetPriceSkulls(int price)
        {
            // Clearing first keeps exactly one currency entry, the one Execute pays.
            materials.currencies.Clear();
            materials.currencies.Add(new Material.Currency(CURRENCY_IDs.SKULLS, price));
        }
    }
}
