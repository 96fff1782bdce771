/*
 * Holds a hero's trait data and turns it into trait objects that answer stat multiplier queries.
 * SetTraitData stores the data array. When ObjectManagerHub is not asset based, it also rebuilds
 * the lookups. The rebuild creates one trait per data entry through the static HeroTraitFactory
 * and files each trait by its category under its item effect, weapon, armor or damage type. Each
 * Get*Multiplier method returns 1 unless a matching unlocked trait exists. Damage multipliers are
 * also scaled by factors gathered through AddDamageMultiplier, and the count of unlocked traits
 * becomes the quality.
 */
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Game.Core;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
namespace Common.Hero
{
    public class Traits {
        /// <summary>
        /// May hold null entries: a null argument to SetTraitData becomes four empty slots, and the
        /// rebuild skips nulls.
        /// </summary>
        private HeroTraitData[] traitData;

        private Dictionary<int, HeroTrait> traitDictionary = new Dictionary<int, HeroTrait>();

        /// <summary>
        /// Count of unlocked traits from the last rebuild, across all categories; GetQuality casts
        /// it to ITEM_QUALITY.
        /// </summary>
        private int levelMax;

        private Dictionary<Common.Item.ITEM_EFFECT_TYPE, ItemTrait> itemTraits = new Dictionary<Common.Item.ITEM_EFFECT_TYPE, ItemTrait>();

        private Dictionary<Common.Item.WEAPON_TYPE, WeaponTrait> weaponTraits = new Dictionary<Common.Item.WEAPON_TYPE, WeaponTrait>();

        private Dictionary<Common.Item.ARMOR_TYPE, ArmorTrait> armorTraits = new Dictionary<Common.Item.ARMOR_TYPE, ArmorTrait>();

        private Dictionary<DamageType, DamageTrait> damageTrait = new Dictionary<DamageType, DamageTrait>();

        /// <summary>
        /// Damage factors added at runtime; the rebuild does not clear them, so they survive
        /// SetTraitData.
        /// </summary>
        private Dictionary<DamageType, float> resistanceChanges = new Dictionary<DamageType, float>();

        public Traits(HeroTraitData[] data)
        {
            SetTraitData(data);
        }

        public void SetTraitData(HeroTraitData[] data)
        {
            if (data == null)
            {
                traitData = new HeroTraitData[4];
            }
            else
            {
                traitData = data;
            }
            // When asset based, the lookups keep whatever they held before, which is empty right
            // after construction.
            if (!ObjectManagerHub.IsAssetBased)
            {
                InitDictionaryBySchematics();
            }
        }

        private void InitDictionaryBySchematics()
        {
            // Both the count and the trait map start over, so calling SetTraitData again does not
            // stack old traits.
            levelMax = 0;
            traitDictionary.Clear();
            for (int i = 0; i < traitData.Length; i++)
            {
                if (traitData[i] == null)
                {
                    continue;
                }
                int dataId = traitData[i].id;
                // Keyed by data id, so a duplicate id replaces the earlier trait. The trait's Init
                // receives the 1-based slot position, i + 1.
                traitDictionary[dataId] = (HeroTrait)ObjectManagerHub.Instance.Static.HeroTraitFactory.GetInstance(dataId);
                if (traitDictionary[dataId] != null)
                {
                    traitDictionary[dataId].Init(traitData[i], i + 1);
                }
                else
                {
                    // The factory gave nothing for this id, so the entry is dropped and never
                    // takes part in lookups or the unlocked count.
                    traitDictionary.Remove(dataId);
                }
            }
            itemTraits.Clear();
            weaponTraits.Clear();
            armorTraits.Clear();
            damageTrait.Clear();
            // Each category map keeps one trait per type, and a later trait of the same type
            // overwrites an earlier one. Categories other than these four stay only in
            // traitDictionary.
            foreach (HeroTrait value in traitDictionary.Values)
            {
                HeroTraitCategory heroTraitCategory = value.GetCategory();
                switch (heroTraitCategory)
                {
                    case HeroTraitCategory.ITEM:
                        ItemTrait itemTrait2 = value as ItemTrait;
                        itemTraits[itemTrait2.GetEffectType()] = itemTrait2;
                        break;
                    case HeroTraitCategory.WEAPON:
                        WeaponTrait weaponTrait2 = value as WeaponTrait;
                        weaponTraits[weaponTrait2.GetWeaponType()] = weaponTrait2;
                        break;
                    case HeroTraitCategory.ARMOR:
                        ArmorTrait armorTrait2 = value as ArmorTrait;
                        armorTraits[armorTrait2.GetArmorType()] = armorTrait2;
                        break;
                    case HeroTraitCategory.DAMAGE:
                        DamageTrait damageTrait = value as DamageTrait;
                        this.damageTrait[damageTrait.GetDamageType()] = damageTrait;
                        break;
                }
                // Counted for every trait, including ones not filed in a category map.
                if (value.IsUnlocked())
                {
                    levelMax++;
                }
            }
        }

        /// <summary>
        /// A missing or locked trait gives the neutral factor 1.
        /// </summary>
        public float GetArmorMultiplier(ARMOR_TYPE type)
        {
            if (armorTraits.ContainsKey(type) && armorTraits[type].IsUnlocked())
            {
                return armorTraits[type].GetMultiplier();
            }
            return 1f;
        }

        public float GetItemMultiplier(Common.Item.ITEM_EFFECT_TYPE type)
        {
            if (itemTraits.ContainsKey(type) && itemTraits[type].IsUnlocked())
            {
                return itemTraits[type].GetMultiplier();
            }
            return 1f;
        }

        public float GetWeaponMultiplier(WEAPON_TYPE type)
        {
            if (weaponTraits.ContainsKey(type) && weaponTraits[type].IsUnlocked())
            {
                return weaponTraits[type].GetMultiplier();
            }
            return 1f;
        }

        /// <summary>
        /// Trait factor times the accumulated runtime factor; for example, a trait factor of 1.2
        /// with a runtime factor of 0.5 gives 0.6.
        /// </summary>
        public float GetDamageMultiplier(DamageType type)
        {
            float num = 1f;
            if (damageTrait.ContainsKey(type) && damageTrait[type].IsUnlocked())
            {
                num = damageTrait[type].GetMultiplier();
            }
            if (resistanceChanges.ContainsKey(type))
            {
                num *= resistanceChanges[type];
            }
            return num;
        }

        /// <summary>
        /// Factors multiply together: adding 0.8 and then 0.5 for one type stores 0.4. The first
        /// factor for a type is stored as it is.
        /// </summary>
        public void AddDamageMultiplier(DamageType type, float value)
        {
            if (resistanceChanges.ContainsKey(type))
            {
                resistanceChanges[type] *= value;
            }
            else
            {
                resistanceChanges[type] = value;
            }
        }

        public HeroTraitData[] GetTraitData()
        {
            return traitData;
        }

        /// <summary>
        /// Returns the live value collection of the map, so it reflects later rebuilds.
        /// </summary>
        public ICollection GetHeroTraits()
        {
            return traitDictionary.Values;
        }

        /// <summary>
        /// For example, three unlocked traits give the ITEM_QUALITY value 3.
        /// </summary>
        public ITEM_QUALITY GetQuality()
        {
            return (ITEM_QUALITY)levelMax;
        }
    }
}
