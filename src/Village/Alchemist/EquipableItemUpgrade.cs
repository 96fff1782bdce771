/*
 * Upgrades an already crafted item with an orb. Callers set the recipe GUID, the orb and the gold
 * cost, then the request goes to the server, and a successful response supplies the new item data.
 * SetOrb and SetGoldCost fill the inherited materials. Execute pays those materials, stores and
 * locks the new data, dispatches ItemUpgraded and credits the alchemy building with experience.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using Tutorial;
using Village.Crafting;

namespace Village.Alchemist
{
    public class EquipableItemUpgrade : CreateableFromMaterial
    {
        string itemGUID;
        private CraftedItemData newData;
        int goldCost;
        /// <summary>
        /// Stays -1 until SetOrb runs, and is set back to -1 by Cleanup.
        /// </summary>
        int targetItemId = -1;

        public EquipableItemUpgrade() : base()
        {
        }

        public void SetItemGuid(string guid)
        {
            itemGUID = guid;
        }

        /// <summary>
        /// Clears the item list first, so only this orb remains in it.
        /// </summary>
        public void SetOrb(Common.Item.Item item)
        {
            materials.items.Clear();
            targetItemId = item.dataId;
            materials.items.Add(new Common.Material.Item(targetItemId, 1));
        }

        public void SetGoldCost(int c)
        {
            materials.currencies.Clear();
            goldCost = c;
            materials.currencies.Add(new Currency(CURRENCY_IDs.GOLD, c));
        }

        public void ClearGoldCost()
        {
            goldCost = 0;
            materials.currencies.Clear();
        }

        public int GetGoldCost()
        {
            return goldCost;
        }

        /// <summary>
        /// Needs a successful TryParseResponse first, because newData is set only there.
        /// </summary>
        public override void Execute()
        {
            bool noOp = ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);
            ObjectManagerHub.Instance.Static.ItemFactory.AddCraftedItemData(newData);
            AlchemyHelper.LockItemsNamed(newData.GUID);
            Events.Instance.Dispatch(new ItemUpgraded(newData, targetItemId, ItemUpgradedEventType.ORB));
            // Must run before Cleanup, because the experience amount is read from the gold entry
            // that Cleanup removes.
            AddExperience();
            Cleanup();
            base.Execute();
        }

        private void AddExperience()
        {
            ObjectManagerHub.Instance.BuildingManager.GetBuilding(Village.Buildings.BUILDING_IDs.ALCHEMY).AddExperience(materials.currencies[0].amount);
        }

        public override void OnUpgradeFailed()
        {
            Logger.Log("CraftableFromMaterial failed to craft", LoggerCategory.NO_CATEGORY);
        }

        public override void SendUpgradeRequest()
        {
            ServerCallback callback = ServerMatrixResponseParser;
            GameServer.Send("craftWeapon", GetCraftPostData(), callback);
        }

        public override bool TryParseResponse(JObject data)
        {
            if (data != null)
            {
                // Uses the shared JSONUtil settings, and any non-null response counts as success.
                CraftedItemData cid = data.ToObject<CraftedItemData>(JSONUtil.Settings);
                newData = cid;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sent to craftWeapon with the recipe GUID and the orb's item id.
        /// </summary>
        private JObject GetCraftPostData()
        {
            return new JObject {
                { "recipe_id", itemGUID },
                { "item_id", targetItemId }};
        }

        private void Cleanup()
        {
            targetItemId = -1;
            itemGUID = string.Empty;
            materials.currencies.Clear();
        }
    }
}
