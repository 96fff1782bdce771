/*
 * An item whose use the server resolves. TryUse sends the item id and always returns true. The
 * response then removes the reported count of the used item and adds the reported new item to the
 * inventory given to TryUse.
 */
using Newtonsoft.Json.Linq;
using Server;
namespace Common.Item
{
    public class CombinableItem : Item
    {
        private Inventory refInventory;

        public CombinableItem(ItemBlueprint blueprint)
            : base(blueprint)
        {
        }

        public override bool TryUse(Inventory inventory)
        {
            // Kept for the response handler. A second TryUse before a response replaces it, so
            // both responses update the later inventory.
            refInventory = inventory;
            JObject jobject = new JObject();
            jobject.Add("itemId", dataId);
            Request request = GameServer.Send(Request.useItemCommand, jobject, OnUseItemResponse, RequestType.Normal, null);
            return true;
        }

        private void OnUseItemResponse(JObject data)
        {
            JObject jObject = data.Value<JObject>("usedItem");
            JObject jObject2 = data.Value<JObject>("newItem");
            bool success = refInventory.SubstractByCategoryAndFix(jObject.Value<int>("itemId"), jObject.Value<int>("count"), false);
            bool success2 = refInventory.AddByCategoryAndUpdateCount(jObject2.Value<int>("itemId"), jObject2.Value<int>("count"), false);
        }
    }
}
