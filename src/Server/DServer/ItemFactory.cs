/*
 * Builds crafted items: each gets a new GUID, empty effect lists, tier and variation 0, and then
 * random values rolled within its recipe's ranges. The item's power is the sum of the rolled
 * effect values and the rolled base damage. ItemHandler calls CreateCraftedItem, and
 * RollAttributes reads the recipe from the shared static tables.
 */
using System;
using System.Collections.Generic;
using Common.ObjectManager;
using UnityEngine;
using Village.Crafting;
using Random = UnityEngine.Random;
using Common.Item;

namespace Server.DServer
{
    public static class ItemFactory
    {
        public static CraftedItemData CreateCraftedItem(int blueprintID)
        {
            CraftedItemData craftedItemData       = new CraftedItemData();
            craftedItemData.GUID                  = Guid.NewGuid().ToString();
            craftedItemData.creatorUsername       = "placeholderUsername";
            craftedItemData.baseItemEffects       = new List<ItemEffect>();
            craftedItemData.randomItemEffects     = new List<ItemEffect>();
            craftedItemData.legendaryItemEffects  = new List<ItemEffect>();
            craftedItemData.blueprintID           = blueprintID;
            craftedItemData.itemTier              = 0;
            craftedItemData.itemVariation         = 0;
            // Rolling has to come after the lists are created, because RollAttributes adds to
            // baseItemEffects.
            RollAttributes(craftedItemData);
            return craftedItemData;
        }

        /// <summary>
        /// Rolls the item's values in its recipe's ranges: each base attribute's effect, a
        /// weapon's base damage and attack speed; its power is their sum.
        /// </summary>
        static void RollAttributes(CraftedItemData item)
        {
            RecipeBlueprint recipe = ObjectManagerHub.Instance.Static.RecipeFactory.GetBlueprint(item.blueprintID) as RecipeBlueprint;
            // A blueprint id with no recipe leaves the item with no effects, no weapon values and
            // no added power.
            if (recipe == null)
            {
                return;
            }
            foreach (ItemEffectAttribute attribute in recipe.baseAttributes ?? new List<ItemEffectAttribute>())
            {
                // Example: a range of 4 to 7 that rolls 5.6 gives an effect value of 6, and the
                // item's power grows by 6.
                float value = Mathf.Round(Random.Range(attribute.range.min, attribute.range.max));
                item.baseItemEffects.Add(new ItemEffect { type = attribute.id, modifier = attribute.modifier, value = value });
                item.power += value;
            }
            if (recipe.weaponAttributes != null)
            {
                item.weaponAttributes = new WeaponAttributes
                {
                    attackSpeed = Random.Range(recipe.weaponAttributes.attackSpeedRange.min, recipe.weaponAttributes.attackSpeedRange.max),
                    baseDamage = Mathf.Round(Random.Range(recipe.weaponAttributes.baseDamageRange.min, recipe.weaponAttributes.baseDamageRange.max))
                };
                // Attack speed is not rounded and does not count toward power. Only the rounded
                // base damage is added.
                item.power += item.weaponAttributes.baseDamage;
            }
        }
    }
}
