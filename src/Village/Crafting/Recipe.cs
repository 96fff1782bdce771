/*
 * Crafts equipment items: each Recipe tracks a selected level of its recipe's cost table and keeps
 * the gold price for that level in the inherited materials. A recipe is priced with SetLevel or
 * SetLevelAndCost and checked with CanUpgrade. SendUpgradeRequest then posts the level to the
 * server, and TryParseResponse stores the GUID of the item the server created. Execute then awards
 * XP, adds that item, pays the materials and resets to tier 0. RecipeHelper turns a fractional
 * tier into a gold cost by interpolating between neighbouring levels.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using Village.Crafting;
using Village.Buildings;
using Newtonsoft.Json.Linq;
using Server;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Common.Material;
using Common.EventManagement;
using Village.Util;

namespace Village.Crafting
{
    /// <summary>
    /// Holds one recipe's position in its cost table: currentLvl drives the cubelets, unlock level,
    /// XP and level sent to the server, while the gold entry in materials is rewritten on each
    /// level change.
    /// </summary>
    public class Recipe : CreateableFromMaterial, IMaterials
    {
        /// <summary>
        /// Selects the locked-materials endpoint in SendUpgradeRequest; nothing else in this class
        /// reads it.
        /// </summary>
        public bool IsUpgrade;

        private RecipeBlueprint blueprint;
        private RecipeCost recipeCost;
        private EquipableItem equipableItem;
        private string CraftedItemGUID;
        private Building building;
        /// <summary>
        /// Index into recipeCost.getLevels(), not a tier; it is also sent to the server as "level".
        /// </summary>
        private int currentLvl;

        public Recipe() { }

        /// <summary>
        /// Looks up the cost table by the blueprint's numeric id and the building by its type, then
        /// sets tier 0; for a type other than armor, jewlery or weapon, ResetLevel throws from
        /// equipmentString.
        /// </summary>
        public Recipe(RecipeBlueprint blueprint)
        {
            this.blueprint = blueprint;
            recipeCost = (RecipeCost)ObjectManagerHub.Instance.Static.RecipeCost.GetBlueprint(blueprint.id);
            building = BuildingUtil.GetBuildingTypeForRecipe(blueprint.type);
            ResetLevel();
        }
        
        #region CreateableFromMaterial

        /// <summary>
        /// Cubelets come from the current level's cost entry, while equipables and currencies come
        /// from the inherited materials, whose gold entry SetLevel and SetLevelAndCost maintain.
        /// </summary>
        List<Cubelet> IMaterials.GetCubelets()
        {
            return recipeCost.getLevels()[currentLvl].cubelets;
        }

        List<Common.Material.Item> IMaterials.GetEquipables()
        {
            return materials.items;
        }

        List<Currency> IMaterials.GetCurrencies()
        {
            return materials.currencies;
        }
        #endregion

        public Building GetBuilding()
        {
            return building;
        }

        public RecipeBlueprint GetBlueprint()
        {
            return blueprint;
        }
        
        public void ResetLevel()
        {
            SetLevel(0f);
        }

        /// <summary>
        /// Points currentLvl at the level for the tier and replaces all currencies with one gold
        /// entry, priced by ComputeRecipeCost and then passed through the logic layer's rounded
        /// modifier for this equipment category.
        /// </summary>
        public void SetLevel(float tier)
        {
            currentLvl = recipeCost.indexByTier(tier);

            materials.currencies.Clear();
            materials.currencies.Add(new Currency(CURRENCY_IDs.GOLD, currentCurrencyCost(tier)));
        }

        public int GetCostForLevel(float tier)
        {
            return currentCost(tier);
        }

        int currentCost(float tier = 0)
        {
            return RecipeHelper.ComputeRecipeCost(recipeCost, tier);
        }

        int currentCurrencyCost(float tier = 0)
        {
            return ObjectManagerHub.Instance.Logic.GetRoundedModifiedValue(equipmentString(blueprint.type), currentCost(tier));
        }

        /// <summary>
        /// After any level change the first currency is the single gold entry; 0 is returned only
        /// when the list is empty.
        /// </summary>
        public int GetCurrencyAmount()
        {
            if (HasCurrency())
                return materials.currencies[0].amount;

            return 0;
        }

        /// <summary>
        /// Same as SetLevel, except that the gold entry holds the raw ComputeRecipeCost value with
        /// no rounded modifier.
        /// </summary>
        public void SetLevelAndCost(float tier)
        {
            currentLvl = recipeCost.indexByTier(tier);

            materials.currencies.Clear();
            materials.currencies.Add(new Currency(CURRENCY_IDs.GOLD, GetCostForLevel(tier)));
        }

        /// <summary>
        /// Category key for the cost modifier; any other recipe type throws, and that reaches every
        /// caller of SetLevel.
        /// </summary>
        string equipmentString(RECIPE_TYPE type)
        {
            switch (type)
            {
                case RECIPE_TYPE.ARMOR:
                    return "armors";
                case RECIPE_TYPE.JEWLERY:
                    return "jewlery";
                case RECIPE_TYPE.WEAPON:
                    return "weapons";
                default:
                    throw new System.ArgumentOutOfRangeException("type");
            }
        }

        public bool HasCurrency()
        {
            return materials.currencies.Count > 0;
        }

        /// <summary>
        /// Runs its checks in a fixed order and shows only the popup of the first failure: building
        /// unlock level, then cubelets, then gold, then inventory space. It returns true only when
        /// all of them pass.
        /// </summary>
        public override bool CanUpgrade()
        {
            Inventory inventory = ObjectManagerHub.Instance.InventoryManager.GetInventory();
            bool hasEnoughSubComponents = true;

            // Cubelets with amount 0 are skipped, and the loop stops at the first cubelet the
            // inventory lacks, leaving hasEnoughSubComponents false.
            foreach (Cubelet subComponent in (this as IMaterials).GetCubelets())
            {
                if (subComponent.amount == 0)
                    continue;

                int id = InventoryManager.GetCubeletItemId(subComponent.id, subComponent.tier);
                hasEnoughSubComponents = inventory.HasItems(id, subComponent.amount);

                if (!hasEnoughSubComponents)
                    break;
            }

            // Compares the building's level with the unlock level of the current recipe level, so
            // raising the tier can turn this check from pass to fail.
            if (building.GetCurrentLevel().level < recipeCost.levels[currentLvl].unlock_level)
            {
                GameObject popup = PopUpUtil.ShowPopUp("", "Notice", null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true);

                return false;
            }
            else if (!hasEnoughSubComponents)
            {
                GameObject popup = PopUpUtil.ShowPopUp("Missing Components", "Required components are not available in the inventory\nPlease visit Trading Post building", null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true);

                return false;
            }
            else if (!ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(CURRENCY_IDs.GOLD, GetCurrencyAmount()))
            {
                // The wallet lacks the craft's gold, which the server would refuse: the game's refusal, as a building's upgrade gets.
                GameObject popup = PopUpUtil.ShowPopUp("UNABLE_TO_UPGRADE", "UPGRADE_PRECONDITION_NOT_FULFILLED", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
                return false;
            }

            // Execute adds one crafted item to the inventory, so a full inventory blocks the craft
            // here.
            if (!inventory.hasEnoughInventorySpace())
            {
                GameObject popup = PopUpUtil.ShowPopUp(LocaKeys.NOTICE_INVENTORY_MAX, LocaUtil.GetText(LocaKeys.NOTICE_INVENTORY_MAX), null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Awards the current level's XP, resolves the item the server created, tracks the result
        /// and pays materials at the current level before ResetLevel returns the recipe to tier 0.
        /// </summary>
        public override void Execute()
        {
            building.AddExperience(recipeCost.getLevels()[currentLvl].xp);

            // CraftedItemGUID is only set by TryParseResponse, so this lookup depends on a
            // successful server reply first.
            equipableItem = (EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(CraftedItemGUID);
            // Tracking reads materials.currencies[0].amount and the current cubelets, so it must
            // run before ResetLevel replaces them with tier-0 values.
            craftedItem();
            bool usedMaterials = ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);
            bool addedItem = ObjectManagerHub.Instance.InventoryManager.GetInventory().AddItem(equipableItem, 1, false);

            Events.Instance.Dispatch(new ItemCraftedEvent(blueprint.idString, blueprint.type, blueprint.equipableItemType));    // DONT MOVE THIS TO OTHER METHOD OR AFTER RESET()
            ResetLevel();    // ONLY after JSON Data created

            base.Execute();
        }

        void craftedItem()
        {
            ((Common.Tracking.IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackCraftingResult(blueprint, equipableItem.craftedItemData.itemTier, materials.currencies[0].amount, (this as  IMaterials).GetCubelets());
        }

        public override void ResetState()
        {
            ResetLevel();
            base.ResetState();
        }

        /// <summary>
        /// Sends currentLvl, the level index, under "level" rather than the float tier.
        /// </summary>
        JObject craftItemDataForServer()
        {
            return new JObject
            { 
                { "recipe_id", blueprint.id },
                { "level", currentLvl }
            };
        }

        public EquipableItem GetItem()
        {
            return equipableItem;
        }

        public float GetTier()
        {
            return recipeCost.getLevels()[currentLvl].tier;
        }

        public RecipeLevel GetLevel()
        {
            return recipeCost.getLevels()[currentLvl];
        }

        public RecipeCost GetCostData()
        {
            return recipeCost;
        }

        /// <summary>
        /// IsUpgrade picks between two endpoints, and both receive the same payload from
        /// craftItemDataForServer.
        /// </summary>
        public override void SendUpgradeRequest()
        {
            string requestType;

            if (IsUpgrade)
                requestType = "Crafting/constructEquipableItemLockedMaterials";
            else
                requestType = "Crafting/constructEquipableItem";

            Request request = GameServer.Send(requestType, craftItemDataForServer(), ServerMatrixResponseParser);
        }

        /// <summary>
        /// Accepts the reply only when crafted_item carries a GUID: the data is registered with the
        /// item factory and the GUID is kept for Execute's lookup. Otherwise it returns false and
        /// leaves any earlier GUID in place.
        /// </summary>
        public override bool TryParseResponse(JObject json)
        {
            CraftedItemData data = json["crafted_item"].ToObject<CraftedItemData>(JSONUtil.Settings);

            if (data.GUID != null)
            {
                ObjectManagerHub.Instance.Static.ItemFactory.AddCraftedItemData(data);
                CraftedItemGUID = data.GUID;
                return true;
            }

            return false;
        }
    }

    public static class RecipeHelper
    {
        /// <summary>
        /// Gold cost for a possibly fractional tier. Below 0.5 it scales from 0 toward the first
        /// level's cost: tier 0.25 with a first cost of 100 gives 25, and tier 0 gives 0.
        /// </summary>
        public static int ComputeRecipeCost(RecipeCost costs, float tier)
        {
            List<RecipeLevel> levels = costs.getLevels();

            if (tier < 0.5f)
            {
                return calcInterpolatedCost(0, levels[0].cost, (decimal)tier);
            }

            int currentIndex = costs.indexByTier(tier);
            RecipeLevel curLvl = levels[currentIndex];
            int nextIndex = currentIndex + 1;

            RecipeLevel nextLvl = levels.Count > nextIndex ? levels[nextIndex] : null;

            // An exact tier match, or the last level in the table, returns that level's cost
            // unchanged.
            if (tier == curLvl.tier || nextLvl == null)
            {
                // when at the highest tier, or we are on the correct tier
                return curLvl.cost;
            }
            else
            {
                int lowTierTick = Mathf.FloorToInt(tier); // we build up to the next level in a linear order, hence we need the 'skip lvl' cost the "step" prices from level to level.
                // The factor is the tier's fractional part, so tier 1.5 between costs 200 and 400
                // gives 300. This follows the gap between levels only when their tiers are
                // consecutive integers.
                int cost = calcInterpolatedCost(curLvl.cost, nextLvl.cost, (decimal)(tier - lowTierTick));

                return cost;
            }
        }

        /// <summary>
        /// Linear blend computed in decimal; the cast to int truncates, so 100 * 0.333 yields 33.
        /// </summary>
        private static int calcInterpolatedCost(int lowTier, int highTier, decimal factor)
        {
            return (int)(lowTier * (1.0m - factor) + highTier * factor);
        }
    }
}
