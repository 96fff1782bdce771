/*
 * Data shapes for recipe blueprints and item mesh variations, filled from JSON through
 * Newtonsoft's ToObject. RecipeBlueprint groups a recipe's type, material lists, attribute ranges
 * and probabilities, and its weapon, armor or jewelry attributes. ItemVariationDescription maps
 * variation ids to mesh names, and ItemVariationInfo loads those descriptions from their blueprint
 * key.
 */
using Common.Material;
using System;
using System.Collections.Generic;
using Blueprint.Factory;
using Common.Util;
using Common.Item;
using Game.Core;

namespace Village.Crafting
{
    public class ArmorAttributes
    {
        public ARMOR_TYPE ArmorType;
        public float BaseArmor;
    }

    public class AttributeRange
    {
        public ITEM_EFFECT_TYPE EffectType;
        public ITEM_EFFECT_MODIFIER Modifier;
        public float MinValue;
        public float MaxValue;
        public float Weight;
    }

    [Serializable]
    public class DamageTypeProbability
    {
        public DamageType id;
        public float probability;
    }

    [Serializable]
    public class IntegerIdAttributeProbability
    {
        public int id;
        public float probability;
        public MinMaxRange range;
    }

    [Serializable]
    public class ItemEffectAttribute
    {
        public ITEM_EFFECT_TYPE id;
        public ITEM_EFFECT_MODIFIER modifier;
        public MinMaxRange range;
    }

    /// <summary>
    /// Adds a probability to the effect, modifier and range it inherits.
    /// </summary>
    [Serializable]
    public class ItemEffectAttributeProbability : ItemEffectAttribute
    {
        public float probability;
    }

    [Serializable]
    public class MinMaxRange
    {
        public float min;
        public float max;
    }

    [Serializable]
    public class RecipeBlueprint : BlueprintBase, Common.Type.IType
    {
        public RECIPE_TYPE type;
        public EQUIPABLE_ITEM_TYPE equipableItemType;
        public int maxGemSlots;
        /// <summary>
        /// These initialized lists stay empty when the JSON omits their keys; baseAttributes and
        /// the three attribute objects have no initializer and stay null in that case.
        /// </summary>
        public List<Cubelet> cubelets = new List<Cubelet>();
        public List<Currency> currencies = new List<Currency>();
        public int variationId;

        public List<ItemEffectAttribute> baseAttributes;
        public List<ItemEffectAttributeProbability> randomAttributeProbabilities = new List<ItemEffectAttributeProbability>();
        public List<ItemEffectAttributeProbability> legendaryEffectAttributeProbabilities = new List<ItemEffectAttributeProbability>();
        public List<IntegerIdAttributeProbability> legendarySkillAttributeProbabilities = new List<IntegerIdAttributeProbability>();

        public RecipeWeaponAttributes weaponAttributes;
        public RecipeArmorAttributes armorAttributes;
        public RecipeJewelryAttributes jewelryAttributes;

        public int position;

        /// <summary>
        /// Exposes the inherited numeric id and idString as this blueprint's type identity.
        /// </summary>
        public int GetTypeId()
        {
            return id;
        }

        public string GetTypeName()
        {
            return idString;
        }
    }

    [Serializable]
    public class RecipeWeaponAttributes
    {
        public MinMaxRange attackSpeedRange;
        public MinMaxRange baseDamageRange;
        public WEAPON_TYPE weaponType;
        public List<DamageTypeProbability> damageTypeProbabilities;
    }

    [Serializable]
    public class RecipeArmorAttributes
    {
		public ARMOR_TYPE armorType;
		public float baseArmorMultiplier;
    }

    [Serializable]
    public class RecipeJewelryAttributes
    {
		public JEWLERY_TYPE jewelryType;
    }

    [Serializable]
    public class ItemVariationDescription : BlueprintBase
    {
        /// <summary>
        /// Built once from variations on the first lookup and never rebuilt, so later edits to
        /// variations are not seen; when an id repeats, the last entry wins.
        /// </summary>
        private Dictionary<int, IdToMesh> cachedIds;
        public string[][] variations_per_tier;
        public string[] icon_per_tier;
        public List<IdToMesh> variations;

        /// <summary>
        /// Returns false when variations is null or empty, without building the cache.
        /// </summary>
        bool HasVariations(int id)
        {
            if (variations != null && variations.Count > 0)
            {
                this.CacheIds();
                return this.cachedIds.ContainsKey(id);
            }

            return false;
        }
        
        /// <summary>
        /// Walks down from id to 0 and returns the mesh of the nearest cached id not above it: with
        /// ids 0 and 3, asking for 5 checks 5 and 4, then returns the mesh for 3. A negative id or
        /// no match returns an empty string.
        /// </summary>
        public string GetMeshForId(int id)
        {
            for (; id >= 0; id--)
            {
                if (HasVariations(id))
                {
                    return cachedIds[id].mesh;
                }
            }

            return string.Empty;
        }
        
        private void CacheIds()
        {
            if (cachedIds == null)
            {
                cachedIds = new Dictionary<int, IdToMesh>();
                foreach (IdToMesh element in variations)
                {
                    cachedIds[element.id] = element;
                }
            }
        }
    }
    
    [Serializable]
    public class IdToMesh
    {
        public int id;
        public string mesh;
    }

    public class ItemVariationInfo : BlueprintLoader
    {
        public ItemVariationInfo() : base()
        {

        }

        /// <summary>
        /// Key of the variation data this loader reads.
        /// </summary>
        public override string GetBlueprintKey()
        {
            return "Data/Items/variations";
        }
        
        protected override Blueprint.Factory.BlueprintBase ParseBlueprint(Newtonsoft.Json.Linq.JObject blueprint)
        {
            return blueprint.ToObject<ItemVariationDescription>();
        }
    }
}
