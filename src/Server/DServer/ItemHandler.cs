/*
 * Keeps a player's items on the server: inventory and equipment slots, the village stash, the
 * crafted items named by GUID in slots, and the unlocked costumes. Handle sends each request type
 * to a method. Load must fill the lists before any request, and Save writes them back under the
 * handler's key. Most trades go through Count, Take and Add on the inventory slots, with gold,
 * souls and skulls paid or credited through InventoryHandler. In most requests every check comes
 * before anything is taken or paid, so a refusal leaves items and currencies as they were.
 */
using System.Linq;
using System.Collections.Generic;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
    public class ItemHandler : RequestHandler
    {
        const string k_CraftedIndex = "crafted";
        const string k_StashIndex = "stash";

        public ItemHandler()
        {
            storageKey = "item";
        }

        /// <summary>
        /// An empty slot holds -1 as both item id and quantity. A crafted item's slot also names
        /// its GUID.
        /// </summary>
        List<InventorySlotData> m_InventorySlots = new List<InventorySlotData>();
        List<InventorySlotData> m_EquippedSlots  = new List<InventorySlotData>();
        /// <summary>
        /// The village's stash, slots like the inventory's.
        /// </summary>
        List<InventorySlotData> m_StashSlots = NewSlots();
        /// <summary>
        /// The crafted items the player holds, by the GUID their slots name.
        /// </summary>
        List<CraftedItemData> m_CraftedItems = new List<CraftedItemData>();
        /// <summary>
        /// The ids of the costumes the player has unlocked.
        /// </summary>
        List<int> m_Costumes = new List<int>();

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
                case "openChest": OpenChest(request); break;
                case "useItem": UseItem(request); break;
                case "getSlotUpgradePrice": UnlockSlots(request); break;
                case "sell": Sell(request); break;
                case "convertCubelets": ConvertCubelets(request); break;
                case "upgradeWithOrb": UpgradeWithOrb(request); break;
                case "unlockCostume": UnlockCostume(request); break;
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
                m_CraftedItems = unserializedData.Value<JArray>(k_CraftedIndex).ToObject<List<CraftedItemData>>();
                // A record without a costumes key or a stash key loads an empty costume list or
                // fresh stash slots.
                m_Costumes = unserializedData["costumes"] == null ? new List<int>() : unserializedData["costumes"].ToObject<List<int>>();
                m_StashSlots = unserializedData[k_StashIndex] != null ? unserializedData.Value<JArray>(k_StashIndex).ToObject<List<InventorySlotData>>() : NewSlots();
            }
            else
            {
                m_InventorySlots = new List<InventorySlotData>();
                m_EquippedSlots  = new List<InventorySlotData>();
                m_CraftedItems = new List<CraftedItemData>();
                m_Costumes = new List<int>();
                m_StashSlots = NewSlots();
                // A new player gets 15 inventory slots and 15 equipment slots, all empty until
                // InitializeEquip runs.
                for (int i = 0; i < 15; i++)
                {
                    m_InventorySlots.Add(new InventorySlotData());
                    m_EquippedSlots.Add(new InventorySlotData());
                }
                InitializeEquip();
            }
        }

        /// <summary>
        /// Writes into equipment slot 0, so the equipment list must already be filled.
        /// </summary>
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
            dataJObject.Add(k_CraftedIndex, ToJsonArray(m_CraftedItems.ToArray()));
            dataJObject.Add("costumes", new JArray(m_Costumes));
            dataJObject.Add(k_StashIndex, ToJsonArray(m_StashSlots.ToArray()));

            WritePreference(data, dataJObject.ToString());
        }

        void All(Request request)
        {
            JObject jObject = new JObject();
            FillInventoryData(jObject);
            FillEquipData(jObject);
            jObject.Add(k_CraftedIndex, ToJsonArray(m_CraftedItems.ToArray()));
            jObject.Add("costumes", new JArray(m_Costumes));
            jObject.Add(k_StashIndex, ToJsonArray(m_StashSlots.ToArray()));
            request.HandleResponse(jObject);
        }

        /// <summary>
        /// Returns InventoryManager.DefaultBackpackSlots empty slots. Both the field initializer
        /// and Load use it.
        /// </summary>
        static List<InventorySlotData> NewSlots()
        {
            List<InventorySlotData> slots = new List<InventorySlotData>();
            for (int i = 0; i < InventoryManager.DefaultBackpackSlots; i++)
            {
                slots.Add(new InventorySlotData());
            }
            return slots;
        }

        /// <summary>
        /// Sells items ("sell": each one's id, GUID for a crafted item, and count) out of the
        /// inventory or the stash for their sell price in gold (a crafted item's from its
        /// recipe), after taking the heroes and slots the client sends with it ("owned",
        /// "inventory", "stash"). Nothing is sold when one of them is missing.
        /// </summary>
        void Sell(Request request)
        {
            JObject payload = request.RawPayload;
            // The heroes and slots sent by the client replace the server's before any check, so
            // they stay applied even when the sale is then refused.
            if (payload[k_OwnedIndex] != null)
            {
                Handler<HeroHandler>().UpdateOwnedHeroes(payload.Value<JArray>(k_OwnedIndex));
            }
            ApplySlots(payload);
            JArray sold = payload.Value<JArray>("sell") ?? new JArray();
            // Inventory and stash are searched as one list, inventory first. The copy holds the
            // same slot objects, so changing a found slot changes the real inventory or stash.
            List<InventorySlotData> slots = new List<InventorySlotData>(m_InventorySlots);
            slots.AddRange(m_StashSlots);
            int gold = 0;
            List<KeyValuePair<InventorySlotData, int>> taken = new List<KeyValuePair<InventorySlotData, int>>();
            foreach (JToken item in sold)
            {
                int itemId = item.Value<int>("itemId");
                string guid = item.Value<string>("itemGuid") ?? string.Empty;
                int count = item.Value<int>("count");
                // A slot matches on item id, on GUID (null counted as empty) and on holding at
                // least the count being sold.
                InventorySlotData slot = slots.Find(s => s.itemId == itemId && (s.itemGuid ?? string.Empty) == guid && s.quantity >= count);
                if (slot == null)
                {
                    request.HandleResponse(Error("no item " + itemId + " to sell"));
                    return;
                }
                // Slots are only recorded here and changed after every item is found, so one
                // missing item refuses the whole sale with nothing taken.
                taken.Add(new KeyValuePair<InventorySlotData, int>(slot, count));
                CraftedItemData crafted = m_CraftedItems.Find(c => c.GUID == guid);
                ItemBlueprint blueprint = ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(itemId) as ItemBlueprint;
                // Example: three of an item with sellPrice 5 and no crafted record give 15 gold.
                // An item with neither a crafted record nor a blueprint sells for 0.
                gold += (crafted != null ? new EquipableItem(crafted).GetSellValue() : blueprint == null ? 0 : blueprint.sellPrice) * count;
            }
            foreach (KeyValuePair<InventorySlotData, int> take in taken)
            {
                take.Key.quantity -= take.Value;
                if (take.Key.quantity <= 0)
                {
                    // Emptying a crafted item's slot also drops its crafted record. Plain items
                    // have no GUID, so no record is removed for them.
                    m_CraftedItems.RemoveAll(c => !string.IsNullOrEmpty(take.Key.itemGuid) && c.GUID == take.Key.itemGuid);
                    take.Key.Reset();
                }
            }
            // The total is credited once, after all slots are changed, and the answer reports only
            // that gold.
            Handler<InventoryHandler>().Add(CURRENCY_IDs.GOLD, gold);
            request.HandleResponse(new JObject { { "gold", gold } });
        }

        /// <summary>
        /// Converts cubelets of one kind ("type") between tiers: the "amount" of "fromTier" goes,
        /// and the cubelets of "toTier" it makes come (ten of a tier make one of the next, one
        /// makes ten of the one below), for the gold the new cubelets cost at their tier.
        /// </summary>
        void ConvertCubelets(Request request)
        {
            JObject payload = request.RawPayload;
            CUBELET_IDs type = (CUBELET_IDs)payload.Value<int>("type");
            int fromTier = payload.Value<int>("fromTier");
            int toTier = payload.Value<int>("toTier");
            int amount = payload.Value<int>("amount");
            int fromId = InventoryManager.GetCubeletItemId(type, fromTier);
            int toId = InventoryManager.GetCubeletItemId(type, toTier);
            // Converting to a higher tier uses ApplyTierDecay; converting to the same or a lower
            // tier uses ApplyTierGrowth.
            int converted = toTier > fromTier ? CubeletsUtil.ApplyTierDecay(fromTier, toTier, amount) : CubeletsUtil.ApplyTierGrowth(fromTier, toTier, amount);
            CubeletConversion price = ObjectManagerHub.Instance.Static.CubeletConversions.GetBlueprint(toTier) as CubeletConversion;
            // The price is per cubelet made and comes from the target tier's conversion row; with
            // no row the conversion is free. Example: making 3 cubelets at 4 gold each costs 12.
            int gold = converted * (price == null ? 0 : price.price_per_cubelet);
            // Pay is the last test, so gold is charged only after the ids, the converted count and
            // the held amount have passed.
            if (fromId < 0 || toId < 0 || converted <= 0 || Count(fromId) < amount || !Handler<InventoryHandler>().Pay(CURRENCY_IDs.GOLD, gold))
            {
                request.HandleResponse(Error("cannot convert " + amount + " cubelets of tier " + fromTier));
                return;
            }
            Take(fromId, amount);
            Add(toId, converted);
            request.HandleResponse(new JObject { { "converted", converted }, { "gold", gold } });
        }

        /// <summary>
        /// Upgrades a crafted item ("recipe_id": its GUID) with an orb or a gem of the inventory
        /// ("item_id"), which is used up: an orb adds its effects (its quality each) and its
        /// quality to the item's power, for its gold cost; a gem goes into the item's first empty
        /// socket. The answer is the item's new data.
        /// </summary>
        void UpgradeWithOrb(Request request)
        {
            string guid = request.RawPayload.Value<string>("recipe_id");
            int itemId = request.RawPayload.Value<int>("item_id");
            CraftedItemData item = m_CraftedItems.Find(c => c.GUID == guid);
            ItemBlueprint blueprint = ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(itemId) as ItemBlueprint;
            // The same id is looked up both as an item blueprint and as an orb. The blueprint's
            // type decides whether the gem path or the orb path is taken.
            Village.Alchemist.OrbDefinition orb = ObjectManagerHub.Instance.Static.OrbDefinitionInfo.GetBlueprint(itemId) as Village.Alchemist.OrbDefinition;
            // The first socket whose id is -1 is the empty one. An item without gemSlots has no
            // socket.
            SlotGem socket = item == null ? null : (item.gemSlots ?? new SlotGem[0]).FirstOrDefault(gem => gem.id == -1);
            bool gem = blueprint != null && blueprint.type == ITEM_TYPE.GEM;
            // A gem needs only a free socket and costs nothing. Any other id must be an orb, and
            // the orb's gold cost for this item is paid only after every other test has passed.
            if (item == null || Count(itemId) < 1 || (gem ? socket == null : orb == null || !Handler<InventoryHandler>().Pay(CURRENCY_IDs.GOLD, orb.GetGoldCost(item))))
            {
                request.TryHandleError(Error("cannot upgrade " + guid + " with " + itemId));
                return;
            }
            if (gem)
            {
                socket.id = itemId;
            }
            else
            {
                foreach (string effect in orb.orbEffect)
                {
                    // Each effect name must be an ITEM_EFFECT_TYPE name for Enum.Parse. Example:
                    // an orb of quality 3 with two effects adds two effects of value 3 and raises
                    // power by 3.
                    item.randomItemEffects.Add(new ItemEffect { type = (ITEM_EFFECT_TYPE)System.Enum.Parse(typeof(ITEM_EFFECT_TYPE), effect), modifier = ITEM_EFFECT_MODIFIER.ADD, value = orb.quality });
                }
                item.power += orb.quality;
            }
            // The orb or gem is used up after the upgrade is applied. Its count was checked above,
            // so Take succeeds.
            Take(itemId, 1);
            request.HandleResponse(JObject.FromObject(item, JSONUtil.AllowIntegerEnumSerializer));
        }

        /// <summary>
        /// Takes the inventory's and the stash's slots as the client sends them, when it does.
        /// </summary>
        void ApplySlots(JObject payload)
        {
            // Each list is replaced only when its key is present. A null payload changes nothing.
            if (payload == null)
            {
                return;
            }
            if (payload[k_InventoryIndex] != null)
            {
                m_InventorySlots = payload.Value<JArray>(k_InventoryIndex).ToObject<List<InventorySlotData>>();
            }
            if (payload[k_StashIndex] != null)
            {
                m_StashSlots = payload.Value<JArray>(k_StashIndex).ToObject<List<InventorySlotData>>();
            }
        }

        void Upload(Request request)
        {
            JObject jObject = new JObject();
            FillInventoryData(jObject);
            request.HandleResponse(jObject);
        }

        /// <summary>
        /// Dresses the owned hero ("id") in the crafted items named by slot ("equippedItems", their
        /// GUIDs): each item it newly wears leaves the inventory, each it no longer wears comes
        /// back into it. Refused, with nothing changed, for an item the player holds nowhere or
        /// when the inventory has no room for what comes back.
        /// </summary>
        void Equip(Request request)
        {
            int heroId = request.RawPayload.Value<int>(k_ServerIDIndex);
            // The payload must carry "equippedItems", the hero's full new list of GUIDs; empty
            // entries are empty slots.
            string[] wanted = request.RawPayload["equippedItems"].ToObject<string[]>();
            HeroData hero = Handler<HeroHandler>().GetOwnedHero(heroId);
            if (hero == null)
            {
                request.HandleResponse(Error("no hero " + heroId));
                return;
            }
            List<string> worn = new List<string>(hero.equippedItems ?? new string[0]);
            List<InventorySlotData> taken = new List<InventorySlotData>();
            foreach (string guid in wanted)
            {
                // Only GUIDs the hero is not already wearing must be found in the inventory. Items
                // it keeps wearing need no slot.
                if (!string.IsNullOrEmpty(guid) && !worn.Contains(guid))
                {
                    InventorySlotData slot = m_InventorySlots.Find(s => s.itemGuid == guid);
                    if (slot == null)
                    {
                        request.HandleResponse(Error("no item " + guid + " to equip"));
                        return;
                    }
                    taken.Add(slot);
                }
            }
            // Worn items missing from the new list come back to the inventory.
            List<string> returned = worn.FindAll(guid => !string.IsNullOrEmpty(guid) && System.Array.IndexOf(wanted, guid) < 0);
            // Each item put on frees its slot, so the room is the empty slots plus the slots
            // taken. Example: two items coming back fit into one empty slot plus one slot freed by
            // an item put on (2 ≤ 1 + 1).
            if (returned.Count > m_InventorySlots.FindAll(s => s.itemId < 0).Count + taken.Count)
            {
                request.HandleResponse(Error("no room for the items taken off"));
                return;
            }
            // Nothing changes until every check has passed, so a refusal leaves the slots and the
            // hero untouched.
            foreach (InventorySlotData slot in taken)
            {
                slot.Reset();
            }
            foreach (string guid in returned)
            {
                CraftedItemData crafted = m_CraftedItems.Find(c => c.GUID == guid);
                // With a GUID, Add always picks an empty slot, so each returned item gets its own
                // slot from the room counted above.
                Add(crafted.blueprintID, 1, guid);
            }
            // The hero keeps the sent array itself as its equipped list.
            hero.equippedItems = wanted;
            JObject jObject = new JObject();
            FillInventoryData(jObject);
            jObject.Add("equippedItems", new JArray(wanted));
            request.HandleResponse(jObject);
        }

        /// <summary>
        /// The costume ("id") is unlocked for the player's heroes.
        /// </summary>
        void UnlockCostume(Request request)
        {
            int id = request.RawPayload.Value<int>(k_ServerIDIndex);
            if (ObjectManagerHub.Instance.Static.CostumeFactory.GetBlueprint(id) == null)
            {
                request.HandleResponse(Error("no costume " + id));
                return;
            }
            // Unlocking a costume twice keeps one entry. The answer lists every unlocked costume.
            if (!m_Costumes.Contains(id))
            {
                m_Costumes.Add(id);
            }
            request.HandleResponse(new JObject { { "costumes", new JArray(m_Costumes) } });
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

        /// <summary>
        /// The crafted item takes an empty slot; false without room.
        /// </summary>
        public bool AddCrafted(CraftedItemData item)
        {
            // The crafted record is added only after a slot was found, so a full inventory leaves
            // no record without a slot.
            if (!Add(item.blueprintID, 1, item.GUID))
            {
                return false;
            }
            m_CraftedItems.Add(item);
            return true;
        }

        void Update(Request request)
        {
            JObject requestData = request.RawPayload;
            JArray inventoryArray = requestData.Value<JArray>(k_InventoryIndex);
            JArray equipmentArray = requestData.Value<JArray>(k_EquipmentIndex);

            if (inventoryArray != null)
            {
                // Inventory and equipment are replaced when sent. ApplySlots then takes the
                // inventory again together with the stash, and the answer is the same as All's.
                m_InventorySlots = inventoryArray.ToObject<List<InventorySlotData>>();
            }
            if (equipmentArray != null)
            {
                m_EquippedSlots = equipmentArray.ToObject<List<InventorySlotData>>();
            }
            ApplySlots(requestData);

            All(request);
        }

        void FakeDrop(Request request)
        {
            JObject requestData = request.RawPayload;
            // Random.Range with ints excludes the upper bound, so without a sent blueprint the id
            // is between 3 and 18.
            int blueprintID = Random.Range(3,19);
            if (requestData != null)
            {
                if (requestData[k_BlueprintIndex] != null)
                {
                    blueprintID = requestData.Value<int>(k_BlueprintIndex);
                }
            }
            // The item is built and returned but is added neither to the inventory nor to the
            // crafted list.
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

        /// <summary>
        /// Opens a chest of the inventory with a key of it ("type", "key"): both are used up, and
        /// the contents of the chest's drop spec (Data/Items/dropspecs: items and currencies, each
        /// an id and an amount) go to the inventory and the wallet.
        /// </summary>
        void OpenChest(Request request)
        {
            int chestId = request.RawPayload.Value<int>("type");
            int keyId = request.RawPayload.Value<int>("key");
            ChestBlueprint chest = ObjectManagerHub.Instance.Static.ChestInfo.GetBlueprint(chestId) as ChestBlueprint;
            // The key must be in the chest's keys_allowed, and the inventory must hold at least
            // one chest and one key.
            if (chest == null || System.Array.IndexOf(chest.keys_allowed, keyId) < 0 || Count(chestId) < 1 || Count(keyId) < 1)
            {
                request.TryHandleError(new JObject { { k_ErrorIndex, "cannot open chest " + chestId + " with key " + keyId } });
                return;
            }
            Take(chestId, 1);
            Take(keyId, 1);
            JObject contents = new JObject { { "items", new JArray() }, { "currencies", new JArray() } };
            // The drop specs are loaded and parsed from Resources at every opening. The loop does
            // not stop at a match, so the last spec with the id wins; with no match the chest
            // gives empty lists.
            foreach (JObject spec in JArray.Parse(Resources.Load<TextAsset>("Data/Items/dropspecs").text))
            {
                if (spec.Value<int>(k_ServerIDIndex) == chest.dropspec_id)
                {
                    contents = new JObject { { "items", spec["items"] }, { "currencies", spec["currencies"] } };
                }
            }
            // Items go into the inventory through Add(JArray) and currencies go to
            // InventoryHandler. The answer repeats the contents given.
            Add(contents.Value<JArray>("items"));
            Handler<InventoryHandler>().Add(contents.Value<JArray>("currencies"));
            request.HandleResponse(new JObject { { "keyId", keyId }, { "contents", contents } });
        }

        /// <summary>
        /// Combines the combinable item of the inventory ("itemId"): as many as its row asks for
        /// become one of the item it combines into.
        /// </summary>
        void UseItem(Request request)
        {
            int itemId = request.RawPayload.Value<int>("itemId");
            ItemBlueprint blueprint = ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(itemId) as ItemBlueprint;
            // Take runs only for a combinable blueprint and takes nothing when fewer than
            // combineCount are held. Example: with combineCount 5 and 7 held, 2 remain and one of
            // combinesInto is added.
            if (blueprint == null || blueprint.type != ITEM_TYPE.COMBINABLE || !Take(itemId, blueprint.combineCount))
            {
                request.TryHandleError(new JObject { { k_ErrorIndex, "no combinable item " + itemId } });
                return;
            }
            Add(blueprint.combinesInto, 1);
            request.HandleResponse(new JObject
            {
                { "usedItem", new JObject { { "itemId", itemId }, { "count", blueprint.combineCount } } },
                { "newItem", new JObject { { "itemId", blueprint.combinesInto }, { "count", 1 } } }
            });
        }

        /// <summary>
        /// Unlocks the next backpack slots (getSlotUpgradePrice): the player settings price them
        /// in skulls by the slots held.
        /// </summary>
        void UnlockSlots(Request request)
        {
            InventorySlotUnlock unlock;
            // The price row is looked up by how many inventory slots the player has now, so each
            // unlock moves to a later row. Example: 15 slots and a row for 15 adding 5 give 20
            // slots, and the next lookup uses 20.
            if (!ObjectManagerHub.Instance.Static.PlayerSettings.UnlockedSlots.TryGetValue(m_InventorySlots.Count, out unlock))
            {
                request.HandleResponse(new JObject { { k_ErrorIndex, "no more slots to unlock" } });
                return;
            }
            if (!Handler<InventoryHandler>().Pay(CURRENCY_IDs.SKULLS, unlock.price))
            {
                request.HandleResponse(new JObject { { k_ErrorIndex, "not enough skulls" } });
                return;
            }
            // The slots are added only after the skulls were paid.
            for (int i = 0; i < unlock.additional_slots; i++)
            {
                m_InventorySlots.Add(new InventorySlotData());
            }
            request.HandleResponse(new JObject { { "slotPrice", unlock.price }, { "additionalSlotCount", unlock.additional_slots } });
        }

        /// <summary>
        /// The count of the item id in the inventory.
        /// </summary>
        public int Count(int itemId)
        {
            // Counts the inventory slots only. The stash and the equipment are not counted.
            int count = 0;
            foreach (InventorySlotData slot in m_InventorySlots)
            {
                count += slot.itemId == itemId ? slot.quantity : 0;
            }
            return count;
        }

        /// <summary>
        /// Takes the count of the item id out of the inventory; nothing (false) when it holds
        /// less.
        /// </summary>
        public bool Take(int itemId, int count)
        {
            // The total is checked first, so the loop never takes part of a count it cannot fill.
            // Example: taking 7 from slots of 5 and 4 empties the first slot, which is Reset, and
            // leaves 2 in the second.
            if (Count(itemId) < count)
            {
                return false;
            }
            foreach (InventorySlotData slot in m_InventorySlots)
            {
                if (slot.itemId == itemId && count > 0)
                {
                    int taken = System.Math.Min(count, slot.quantity);
                    slot.quantity -= taken;
                    count -= taken;
                    if (slot.quantity == 0)
                    {
                        slot.Reset();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Puts each item of the list (its id and amount) into the inventory; none without a list.
        /// </summary>
        public void Add(JArray items)
        {
            foreach (JToken item in items ?? new JArray())
            {
                Add(item.Value<int>("id"), item.Value<int>("amount"));
            }
        }

        /// <summary>
        /// Puts the item into the slot holding its id, else into the first empty slot (a crafted
        /// item, named by its GUID, always into an empty one); false without room.
        /// </summary>
        public bool Add(int itemId, int count, string itemGuid = "")
        {
            // For a plain item, an existing slot with the id is preferred. A crafted item skips
            // that search and goes to the first empty slot.
            InventorySlotData slot = string.IsNullOrEmpty(itemGuid) ? m_InventorySlots.Find(s => s.itemId == itemId) : null;
            slot = slot ?? m_InventorySlots.Find(s => s.itemId < 0);
            if (slot == null)
            {
                return false;
            }
            // An empty slot's quantity of -1 is overwritten, not added to. Example: adding 3 to a
            // slot holding 4 of the id gives 7; adding 3 to an empty slot gives 3.
            slot.quantity = slot.itemId == itemId ? slot.quantity + count : count;
            slot.itemId = itemId;
            slot.itemGuid = itemGuid;
            return true;
        }

        /// <summary>
        /// A slot with -1 as both id and quantity is empty. Reset returns a slot to that state so
        /// Add can find it again.
        /// </summary>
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
