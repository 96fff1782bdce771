using System.Collections.Generic;
using Common.Item;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
    public class ItemHandler : RequestHandler
    {
        public ItemHandler()
        {
            storageKey = "item";
        }

        List<InventorySlotData> m_InventorySlots = new List<InventorySlotData>();
        List<InventorySlotData> m_EquippedSlots  = new List<InventorySlotData>();

        public override bool Handle(string type, Request request)
        {
            switch (type)
            {
                case "all": All(request); break;
                case "upload": Upload(request); break;
                case "equip": Equip(request); break;
                case "remove": break;
                case "update": Update(request); break;
                case "fakeDrop": FakeDrop(request); break;
                default: return false;
            }
            return true;
        }

        public override void Load(string data)
        {
            string dataString = ReadPreference(data);

            if (!string.IsNullOrEmpty(dataString))
            {
                JObject unserializedData = JObject.Parse(dataString);

                JArray inventorySlotsArray = unserializedData.Value<JArray>(k_InventoryIndex);
                JArray equipmentSlotsArray = unserializedData.Value<JArray>(k_EquipmentIndex);

                m_InventorySlots = inventorySlotsArray.ToObject<List<InventorySlotData>>();
                m_EquippedSlots  = equipmentSlotsArray.ToObject<List<InventorySlotData>>();
            }
            else
            {
                for (int i = 0; i < 15; i++)
                {
                    m_InventorySlots.Add(new InventorySlotData());
                    m_EquippedSlots.Add(new InventorySlotData());
                }
                InitializeEquip();
            }
        }

        void InitializeEquip()
        {
            m_EquippedSlots[0].itemId   = 0;
            m_EquippedSlots[0].quantity = 5;
        }

        public override void Save(string data)
        {
            JObject dataJObject = new JObject();
            dataJObject.Add(k_InventoryIndex, ToJsonArray(m_InventorySlots.ToArray()));
            dataJObject.Add(k_EquipmentIndex, ToJsonArray(m_EquippedSlots.ToArray()));

            WritePreference(data, dataJObject.ToString());
        }

        void All(Request request)
        {
            JObject jObject = new JObject();
            FillInventoryData(jObject);
            FillEquipData(jObject);
            request.HandleResponse(jObject);
        }

        void Upload(Request request)
        {
            JObject jObject = new JObject();
            FillInventoryData(jObject);
            request.HandleResponse(jObject);
        }

        void Equip(Request request)
        {
            JObject jObject = new JObject();
            FillEquipData(jObject);
            request.HandleResponse(jObject);
        }

        void FillInventoryData(JObject data)
        {
            data.Add(k_InventoryIndex, ToJsonArray(m_InventorySlots.ToArray()));
        }

        void FillEquipData(JObject data)
        {
            data.Add(k_EquipmentIndex, ToJsonArray(m_EquippedSlots.ToArray()));
        }

        bool Get(string itemGUID, ref CraftedItemData itemData)
        {
            return false;
        }

        void Update(Request request)
        {
            JObject requestData = request.RawPayload;
            JArray inventoryArray = requestData.Value<JArray>(k_InventoryIndex);
            JArray equipmentArray = requestData.Value<JArray>(k_EquipmentIndex);

            if (inventoryArray != null)
            {
                m_InventorySlots = inventoryArray.ToObject<List<InventorySlotData>>();
            }
            if (equipmentArray != null)
            {
                m_EquippedSlots = equipmentArray.ToObject<List<InventorySlotData>>();
            }

            All(request);
        }

        void FakeDrop(Request request)
        {
            JObject requestData = request.RawPayload;
            int blueprintID = Random.Range(3,19);
            if (requestData != null)
            {
                if (requestData[k_BlueprintIndex] != null)
                {
                    blueprintID = requestData.Value<int>(k_BlueprintIndex);
                }
            }
            CraftedItemData droppedItem = CreateCraftedItem(blueprintID);
            JObject itemData = JObject.FromObject(droppedItem);
            JObject responseData = new JObject();
            responseData.Add("item", itemData);
            request.HandleResponse(responseData);
        }

        CraftedItemData CreateCraftedItem(int blueprintID)
        {
            CraftedItemData craftedItemData = ItemFactory.CreateCraftedItem(blueprintID);
            return craftedItemData;
        }

        sealed class InventorySlotData
        {
            public int quantity = -1;
            public int itemId = -1;
            public string itemGuid = string.Empty;

            public InventorySlotData() { }

            public void Reset()
            {
                quantity = -1;
                itemId   = -1;
                itemGuid = string.Empty;
            }
        }
    }
}
