/*
 * A chest item that is opened through the server. TryUse picks a key: the one set by
 * OpenWithParameters, or else the blueprint's first allowed key. If the inventory holds that key,
 * TryUse sends the chest type, the key and any extra parameters. A flag blocks further requests
 * until OpenChestCallback runs. The callback then removes one chest and the key the server names,
 * adds the returned contents, dispatches an Opened chest event and clears the flag.
 */
using System;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
namespace Common.Item
{
    public class Chest : Item
    {
        private static string ChestPrefabResourcePath;

        /// <summary>
        /// Set when an open request is sent and cleared only in OpenChestCallback; while it is set,
        /// TryUse sends nothing.
        /// </summary>
        private bool isSendingLockKeyRequest = false;

        private Inventory refInventory;

        private ChestBlueprint chestBlueprint;

        /// <summary>
        /// -1 means use the blueprint's first allowed key.
        /// </summary>
        private int matingItemId = -1;

        private Dictionary<string, JToken> optionalOpenChestParameters = new Dictionary<string, JToken>();


        public Chest(ItemBlueprint blueprint)
            : base(blueprint)
        {
            // Construction throws when ChestInfo has no blueprint for this item's data id.
            chestBlueprint = (ChestBlueprint)ObjectManagerHub.Instance.Static.ChestInfo.GetBlueprint(dataId);
            if (chestBlueprint == null)
            {
                throw new InvalidOperationException(string.Format("_Exception_Invalid_Chest_Id_of_gObject_with_Id_x_gObject_DataId", dataId));
            }
        }

        public override bool TryUse(Inventory inventory)
        {
            if (!isSendingLockKeyRequest)
            {
                int num;
                if (matingItemId == -1)
                {
                    num = chestBlueprint.GetFirstKeyId();
                }
                else
                {
                    num = matingItemId;
                }
                // The key is looked up in the inventory manager's main inventory. Removal in the
                // callback uses the inventory passed to TryUse.
                if (ObjectManagerHub.Instance.InventoryManager.GetInventory().HasItems(num, 1))
                {
                    isSendingLockKeyRequest = true;
                    // Kept so the callback knows which inventory to update; reset to null once the
                    // response is handled.
                    refInventory = inventory;
                    JObject jobject = new JObject();
                    jobject.Add("type", dataId);
                    jobject.Add("key", num);
                    if (optionalOpenChestParameters.Count > 0)
                    {
                        foreach (KeyValuePair<string, JToken> optionalOpenChestParameter in optionalOpenChestParameters)
                        {
                            // JObject.Add throws if a parameter is named "type" or "key", because
                            // those properties are already set.
                            jobject.Add(optionalOpenChestParameter.Key, optionalOpenChestParameter.Value);
                        }
                    }
                    Request request = GameServer.Send(Request.openChestCommand, jobject, OpenChestCallback, RequestType.Normal, null);
                }
            }
            // Runs the base use and returns its result, whether or not a request was sent.
            return base.TryUse(inventory);
        }
        
        public void OpenWithParameters(Inventory inventory, int matingItemId, params KeyValuePair<string, JToken>[] optionalParameters)
        {
            // The key id and parameters apply to this one TryUse only, and both are reset
            // afterwards. The request body is built during TryUse, so it already holds them.
            // Dictionary.Add throws if two parameters share a key.
            this.matingItemId = matingItemId;
            optionalOpenChestParameters.Clear();
            KeyValuePair<string, JToken>[] array = optionalParameters;
            foreach (KeyValuePair<string, JToken> value in array)
            {
                optionalOpenChestParameters.Add(value.Key, value.Value);
            }
            bool success = TryUse(inventory);
            this.matingItemId = -1;
            optionalOpenChestParameters.Clear();
        }

        public int[] GetKeysAllowed()
        {
            return chestBlueprint.keys_allowed;
        }

        public int GetDefaultKeyId()
        {
            return chestBlueprint.GetFirstKeyId();
        }

        private void OpenChestCallback(JObject data)
        {
            // Removes one chest of this data id, then one of the key id the server reports.
            bool success = refInventory.SubstractByCategoryAndFix(dataId, 1, false);
            int num = data.Value<int>("keyId");
            bool success2 = refInventory.SubstractByCategoryAndFix(num, 1, false);
            DiscloseInventoryContents(data.Value<JObject>("contents"));
            EventManagement.Events.Instance.Dispatch(new EventManagement.ChestEvent(EventManagement.ChestEventType.Opened, this, num));
            // Cleared last, so a new open request can only start after the inventory and event
            // updates.
            isSendingLockKeyRequest = false;
            refInventory = null;
        }

        /// <summary>
        /// Puts what the chest held into the inventory it was opened from: "items" and
        /// "currencies", each a list of id and amount.
        /// </summary>
        private void DiscloseInventoryContents(JObject contents)
        {
            if (contents == null)
            {
                return;
            }
            // Items are added to refInventory, while currencies go to the inventory manager's
            // currency store.
            JArray items = contents.Value<JArray>("items");
            if (items != null)
            {
                foreach (JToken item in items)
                {
                    refInventory.AddByCategoryAndUpdateCount(item.Value<int>("id"), item.Value<int>("amount"), false);
                }
            }
            JArray currencies = contents.Value<JArray>("currencies");
            if (currencies != null)
            {
                foreach (JToken currency in currencies)
                {
                    ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency(currency.Value<int>("id"), currency.Value<int>("amount"));
                }
            }
        }

        public GameObject CreateDisplayObject()
        {
            string location = string.Format("_Chest_Name", GetName(), "_Chest_Locked");
            return CreateInstantiateInPlaygroundWithHoverName(location);
        }
    }
}
