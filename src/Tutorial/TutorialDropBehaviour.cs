/*
 * Builds and spawns a tutorial loot drop when the behaviour's state becomes ACTION, then sets it
 * back to IDLE. The drop can hold gold, souls, health potions, cubelets, and one item taken from
 * the player's backpack. When dropItemId is set, Start removes one matching item from the
 * inventory and keeps it in m_refItem so that it can be dropped instead. ReAddSavedItem destroys
 * the spawned pickups and gives that item back unless the player already holds or wears it. Spawn
 * registers currency and cubelet drops with the parent TutorialLootControl, places the pickups at
 * dropTarget, and can start coroutines that show a pickup hint or pick everything up
 * automatically.
 */
using Common.Hero;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Quest;
using Game.AI;
using Game.Core;
using Game.Gameplay;
using Game.Loot;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{

    public class TutorialDropBehaviour : BehaviourStateObject
    {
        public bool autoPickup;
        public float autoPickupSecs = 2f;
        public float delayPickupHintSecs = 3f;

        public int gold;
        public int souls;
        public int healthPotions;
        public List<CUBELET_IDs> cubeletIds;
        public int cubeletTierId;
        public int cubeletAmount;

        /// <summary>
        /// Maps a cubelet id to an array of amounts indexed by tier. Entries stay between Spawn
        /// calls, so every later Spawn drops them again.
        /// </summary>
        public Dictionary<int, int[]> cubeletsDrop = new Dictionary<int, int[]>();
        /// <summary>
        /// -1 means no backpack item is used. Otherwise this is matched against a slot's itemId, or
        /// against an equipable item's recipe blueprint id when isRecipeItem is true.
        /// </summary>
        public int dropItemId = -1;
        public bool isRecipeItem;
        public bool pointToPickup;
        public TutorialLootControl lootControlForRemains;
        public Transform dropTarget;

        private Common.Item.Item m_refItem;
        private TutorialLootControl m_lootControlForRemains;
        private List<Pickup> m_pickupCollection;
        /// <summary>
        /// Set by Spawn for recipe items. ReAddSavedItem compares it with inventory GUIDs to tell
        /// whether the dropped crafted item is already back.
        /// </summary>
        private string m_refCraftedGuid;

        protected override void OnStateChanged()
        {
            switch (state)
            {
                case BehaviourState.ACTION:
                    {
                        Spawn();
                        // Going straight back to IDLE makes each entry into ACTION spawn exactly
                        // one drop.
                        ApplyState(BehaviourState.IDLE);
                    }
                    break;
            }
        }

        private void Start()
        {
            if (dropItemId != -1)
                SetAsSavedItemAndRemoveFromBackpack(dropItemId);

            // AddCurrencyToLoot and the cubelet code use this reference without a null check. A
            // parent TutorialLootControl is therefore needed whenever a currency amount or
            // cubeletAmount is positive.
            m_lootControlForRemains = transform.parent.GetComponent<TutorialLootControl>();
        }

        void SetAsSavedItemAndRemoveFromBackpack(int dropItemId)
        {
            //scan backpack for item and then remove or reduce its amount
            foreach (var slot in Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().slots)
            {
                var condition = false;
                if (isRecipeItem)
                {
                    var eqItem = slot.GetItem() as EquipableItem;
                    condition = eqItem == null ? false : eqItem.ItemRecipeBlueprint().id == dropItemId;
                }
                else
                    condition = slot.itemId == dropItemId;

                if (condition)
                {
                    // Only the first matching slot is used, and only one unit is removed from it.
                    m_refItem = slot.GetItem();
                    var r = Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory()
                        .RemoveItem(slot.GetItem(), 1, true);
                    break;
                }
            }
        }

        public void ReAddSavedItem()
        {
            //clean drops first
            if (m_pickupCollection != null)
            {
                // Pickups already collected or destroyed show up as null, so they are skipped. The
                // list exists only when Spawn created it for autoPickup or a saved item.
                foreach (var p in m_pickupCollection)
                {
                    if (p != null)
                        if (p.gameObject != null)
                            Destroy(p.gameObject);
                }
            }

            if (m_refItem != null)
            {
                var inventory = Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory();
                var isRecipe = false;
                if (isRecipeItem)
                {
                    var hero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
                    var rcp = (EquipableItem)m_refItem;
                    // For a recipe item, isRecipe becomes true when the active hero wears an item
                    // whose UID equals the saved item's crafted GUID.
                    isRecipe = System.Array.Exists(hero.GetEquippedItems(), worn => worn != null && worn.GetUID() == rcp.craftedItemData.GUID);
                }

                var refitem = inventory.HasItems(m_refItem.dataId, 1);
                if (isRecipeItem)
                {
                    // For recipe items, the data-id check above is replaced by a search for the
                    // exact crafted GUID that was dropped.
                    refitem = false;
                    foreach (var sItem in inventory.slots)
                    {
                        var eImem = sItem.GetItem() as EquipableItem;

                        if (eImem != null)
                        {
                            if (eImem.craftedItemData.GUID.Equals(m_refCraftedGuid))
                            {
                                refitem = true;
                                break;
                            }
                        }
                    }
                }
                // The item is added back only when it is neither in the inventory nor worn. This
                // keeps the player from ending up with two copies.
                if (!refitem && !isRecipe)
                {
                    var r = inventory.AddItem(m_refItem, 1, false);
                }

                // Clearing the item makes a second call skip the restore. It also makes a pending
                // DelayAutoPickup do nothing.
                m_refItem = null;
            }
        }

        private void AddCurrencyToLoot(Game.Loot.LootReceiver r, CURRENCY_IDs id, int amount)
        {
            if (amount > 0)
            {
                // The currency is added to the receiver only if the loot control accepts the
                // registration. An amount of 0 or less adds nothing at all.
                var b = m_lootControlForRemains.enabledCurrencies.Add((int)id);
                if (m_lootControlForRemains.RegisterCurrencyDrop(id, amount))
                    r.Add(new Currency(id, amount));
            }
        }

        void Spawn()
        {
            GameManagerBase manager = GameManagerBase.GetInstance();
            if (manager == null)
                return;

            Game.Loot.LootReceiver receiver = new Game.Loot.LootReceiver();
            if (lootControlForRemains != null)
                lootControlForRemains.ApplyRemains(this);

            AddCurrencyToLoot(receiver, CURRENCY_IDs.GOLD, gold);
            AddCurrencyToLoot(receiver, CURRENCY_IDs.SOULS, souls);

            if (healthPotions > 0)
                receiver.Add(new Common.Material.Item(0, healthPotions));

            // This stays a default instance unless a recipe item is dropped. Its blueprintID is
            // checked later to decide whether to show the pickup hint.
            CraftedItemData refItem = new CraftedItemData();
            if (dropItemId != -1 && m_refItem != null)
            {
                if (isRecipeItem)
                {
                    EquipableItem eqItem = (EquipableItem)m_refItem;
                    refItem = eqItem.craftedItemData;
                    m_refCraftedGuid = refItem.GUID;
                    // Recipe items are dropped by GUID, so the same crafted instance comes back
                    // rather than a new item.
                    receiver.AddUniqueId(refItem.GUID);
                }
                else
                {
                    var item = new Common.Material.Item();
                    item.id = m_refItem.dataId;
                    item.amount = 1;
                    receiver.Add(item);
                }
            }

            //cubelets preview dict
            if (cubeletAmount > 0)
            {
                m_lootControlForRemains.cubeletsEnabled = true;

                // Example: with cubeletTierId 2 and cubeletAmount 5, the array is all zeros except
                // index 2, which holds 5. Every id in cubeletIds shares this one array.
                // cubeletTierId must be below maxTierId.
                int[] tier = new int[Cubelets.maxTierId];
                tier[cubeletTierId] = cubeletAmount;

                // An id that is already a key, whether from a repeated id or from an earlier
                // Spawn, gets its entry replaced.
                foreach (var id in cubeletIds)
                    cubeletsDrop[(int)id] = tier;
            }

            // Adds one cubelet drop for each id and tier whose amount is positive.
            foreach (var k in cubeletsDrop.Keys)
            {
                int id = k;
                int[] tiers = cubeletsDrop[id];
                for (int i = 0; i < tiers.Length; i++)
                {
                    if (tiers[i] > 0)
                    {
                        m_lootControlForRemains.cubeletsEnabled = true;
                        receiver.Add(new Common.Material.Cubelet((CUBELET_IDs)id, i, tiers[i]));
                    }
                }
            }

            // Without an explicit target, the drop lands at the referenced AI if there is one, and
            // otherwise at the player.
            if (dropTarget == null)
            {
                var qa = referencedObject as BaseAI;
                if (qa != null)
                    dropTarget = ((BaseAI)referencedObject).gameObject.transform;
                else
                    dropTarget = PlayerExtension.GetPlayerObject(this).transform;
            }

            // The list is created only when the auto pickup, the hint or ReAddSavedItem will need
            // to reach the spawned pickups.
            if (autoPickup || dropItemId != -1)
                m_pickupCollection = new List<Pickup>();
            else
                m_pickupCollection = null;

            receiver.Spawn(dropTarget, m_pickupCollection);

            if (m_refItem != null && refItem.blueprintID > 0 && pointToPickup)
            {
                foreach (var pickup in m_pickupCollection)
                {
                    var up = pickup as UniqueItemPickup;
                    if (up != null)
                        StartCoroutine(DelayPickupHint(pickup as UniqueItemPickup));
                }
            }

            if (autoPickup)
            {
                StartCoroutine(DelayAutoPickup(m_pickupCollection));
                // Clearing the flag means later Spawns do not pick up automatically.
                autoPickup = false;
            }
        }

        IEnumerator DelayPickupHint(UniqueItemPickup p)
        {
            yield return new WaitForSeconds(delayPickupHintSecs);
            // The pickup may have been destroyed during the wait, for example by being collected.
            if (p != null)
            {
                // Attaches a tutorial action that points at the pickup itself and has empty object
                // lists, then activates the hint key.
                var act = p.gameObject.AddComponent<TutorialAction>();
                act.key = ActionKey.TutorialPickupHint;
                act.worldPointerTarget = act.transform;
                act.deactivateObjects = new GameObject[] { };
                act.activateObjects = new GameObject[] { };
                act.deactivateChildren = new GameObject[] { };
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(act.key);
            }
        }

        IEnumerator DelayAutoPickup(List<Pickup> collection)
        {
            yield return new WaitForSeconds(autoPickupSecs);
            // When an item was taken, auto pickup only runs while it is still held, so calling
            // ReAddSavedItem during the delay cancels it.
            if (dropItemId == -1 || m_refItem != null)
            {
                // Empties the shared list from the front and picks up each live pickup for the
                // player. Pickups removed here are then no longer destroyed by ReAddSavedItem.
                while (collection.Count > 0)
                {
                    Pickup p = collection[0];
                    collection.RemoveAt(0);
                    if (p != null)
                        p.PlayerPickup(PlayerExtension.GetPlayerObject(p));
                }
            }
        }
    }

}
