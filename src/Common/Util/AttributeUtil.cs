/*
 * Builds the text lines that the UI shows for heroes, equipable items, trait paths and hero
 * traits, and gives localized names for armor, weapon, damage, jewelry, effect and class types.
 * Each line is a KeyValuePair of a key and a FormattedAttributeBase that carries display text, a
 * numeric Value and a SortOrder. Item effects are first merged by type and modifier in
 * MergeItemEffectAttributes. AddEffectAttribute then picks a number format for each effect type,
 * and lists are ordered by SortOrder at the end. Sort orders come from GetEffectOrder (the
 * effect's enum value times ten), and other lines are placed by fixed offsets from it.
 */
using System;
using System.Collections.Generic;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Helpers;
using UnityEngine;
using Village.Familytree;

namespace Common.Util
{
	public static partial class AttributeUtil
	{
		public static string TraitLabelText = StringTable.GetString2(51108);

		public static string ItemAttributeLabel = StringTable.GetString2(43000);

		private static List<string> AttributeKeys = new List<string>
		{
			StringTable.GetString2(51119),
			StringTable.GetString2(51156),
			StringTable.GetString2(51185),
			StringTable.GetString2(51214)
		};

		/// <summary>
		/// Lists only traits whose multiplier is above 1, so a multiplier of exactly 1 or a lower
		/// one adds nothing, joined with commas; a hero with no such traits gives whatever
		/// JoinWithComma returns for an empty array.
		/// </summary>
		public static string DescribeHeroTraits(Hero.Hero a)
		{
			List<string> item = new List<string>();
			foreach (KeyValuePair<string, HeroTraitAttribute> current in GetTraitAttributes(a))
			{
				if (current.Value.Value > 1f)
				{
					item.Add(current.Value.GetFormattedText(false));
				}
			}
			return TextUtil.JoinWithComma(item.ToArray());
		}

		/// <summary>
		/// The hero's traits as attribute lines, in the order the hero holds them.
		/// </summary>
		public static List<KeyValuePair<string, HeroTraitAttribute>> GetTraitAttributes(Hero.Hero a)
		{
			// The key of each pair is the trait's localized name, and SortOrder is the position in
			// the hero's trait list (0, 1, 2, ...).
			List<KeyValuePair<string, HeroTraitAttribute>> list = new List<KeyValuePair<string, HeroTraitAttribute>>();
			int order = 0;
			foreach (HeroTrait trait in new Traits(a.getHeroData().traits).GetHeroTraits())
			{
				list.Add(CreateTraitAttribute(trait.GetTypeName(), trait, order++));
			}
			return list;
		}

		/// <summary>
		/// The attributes a hero's overview lists when it names none.
		/// </summary>
		private static readonly Item.ITEM_EFFECT_TYPE[] StandardAttributes = new Item.ITEM_EFFECT_TYPE[]
		{
			Item.ITEM_EFFECT_TYPE.STRENGTH,
			Item.ITEM_EFFECT_TYPE.DEXTERITY,
			Item.ITEM_EFFECT_TYPE.INTELLECT,
			Item.ITEM_EFFECT_TYPE.HEALTH,
			Item.ITEM_EFFECT_TYPE.MANA,
			Item.ITEM_EFFECT_TYPE.HEALTH_REGEN,
			Item.ITEM_EFFECT_TYPE.MANA_REGEN,
			Item.ITEM_EFFECT_TYPE.CRIT_CHANCE,
			Item.ITEM_EFFECT_TYPE.CRIT_DAMAGE,
			Item.ITEM_EFFECT_TYPE.DODGE_CHANCE,
			Item.ITEM_EFFECT_TYPE.ARMOR
		};

		/// <summary>
		/// The hero's attribute lines, keyed by attribute, in display order: the listed effect
		/// types (the standard ones for null), then its damage per second and its equipped power
		/// when asked.
		/// </summary>
		public static List<KeyValuePair<string, FormattedAttributeBase>> GetDisplayableHeroAttributeList(Hero.Hero a, bool b, bool c, List<Item.ITEM_EFFECT_TYPE> d)
		{
			List<KeyValuePair<string, FormattedAttributeBase>> list = new List<KeyValuePair<string, FormattedAttributeBase>>();
			// Null means the StandardAttributes set; an empty list means no effect lines, but the
			// DPS and power lines can still be added.
			foreach (Item.ITEM_EFFECT_TYPE type in d ?? new List<Item.ITEM_EFFECT_TYPE>(StandardAttributes))
			{
				// Effect lines here take GetEffectOrder, not GetEffectSortOrder, so the three
				// scaling types keep their enum-based place instead of being moved before
				// strength.
				AddHeroEffectAttribute(ref list, a, type, false);
			}
			if (b)
			{
				float dps = GetDamagePerSecond(a);
				// The FormatFloat call shows one decimal digit, and Value is overwritten with the
				// raw float afterwards because AddFormattedAttribute leaves it unset.
				KeyValuePair<string, FormattedAttributeBase> entry = CreateAttributeEntry(ref list, "DPS", dps, 1, false, 1, string.Empty, string.Empty, false);
				entry.Value.Value = dps;
				// The DPS line sits at strength's order minus 3, just before the equipped power
				// line (minus 2), so both come ahead of all stat lines.
				entry.Value.SortOrder = GetEffectOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 3;
			}
			if (c)
			{
				AddEquippedPowerAttribute(ref list, a);
			}
			// List.Sort is not stable, so lines with equal SortOrder may end up in any order.
			SortByOrder(list);
			return list;
		}

		/// <summary>
		/// The damage the weapons in the hero's hands deal in a second (each hit's damage, with the
		/// hero's extra damage, by its attacks a second); bare hands deal none.
		/// </summary>
		public static float GetDamagePerSecond(Hero.Hero a)
		{
			float num = 0f;
			EquipableItem[] items = a.GetEquippedItems();
			// Only the two hand slots count, read by casting the slot enum to an index into the
			// equipped array.
			foreach (ITEM_SLOT slot in new ITEM_SLOT[] { ITEM_SLOT.RIGHTHAND, ITEM_SLOT.LEFTHAND })
			{
				EquipableItem weapon = items[(int)slot];
				// Anything in a hand slot that is not a weapon, or that has no weapon attributes,
				// adds nothing.
				if (weapon != null && weapon.GetWeaponType() != Item.WEAPON_TYPE.NONE && weapon.GetCraftedData().weaponAttributes != null)
				{
					// Example: baseDamage 10, hero base attribute 2 and attackSpeed 1.5 give (10 +
					// 2) * 1.5 = 18 per hand; a second weapon's result is added to it.
					num += (weapon.GetCraftedData().weaponAttributes.baseDamage + a.GetBaseAttributeValue()) * weapon.GetCraftedData().weaponAttributes.attackSpeed;
				}
			}
			return num;
		}

		private static string FormatTraitMultiplier(float a)
		{
			// Shows only the part above 1: a multiplier of 1.25 passes 0.25 with a factor of 100
			// and two digits.
			return TextUtil.FormatFloatWithDigits(a - 1f, 2, 100, true);
		}

		private static KeyValuePair<string, HeroTraitAttribute> CreateTraitAttribute(string a, HeroTrait b, int c)
		{
			HeroTraitAttribute heroTraitAttribute = new HeroTraitAttribute();
			heroTraitAttribute.TraitId = a;
			heroTraitAttribute.Name = TypeUtil.GetLocalizedTypeName(b);
			heroTraitAttribute.Value = b.GetMultiplier();
			heroTraitAttribute.SortOrder = c;
			heroTraitAttribute.DisplayText = FormatTraitMultiplier(b.GetMultiplier());
			heroTraitAttribute.Trait = b;
			return new KeyValuePair<string, HeroTraitAttribute>(heroTraitAttribute.Name, heroTraitAttribute);
		}

		private static void AppendParagraph(ref string a, string b)
		{
			// A blank line is put in only when text already exists, so the first paragraph has no
			// leading break.
			AppendParagraphBreak(ref a);
			a += b;
		}

		private static void AppendParagraphBreak(ref string a)
		{
			if (!string.IsNullOrEmpty(a))
			{
				a += "\n\n";
			}
		}

		public static string GetArmorTypeDescription(Item.ARMOR_TYPE a)
		{
			// The description key is a string-table prefix, then the armor name key, then "_desc".
			return LocaUtil.Localize(StringTable.GetString2(50559) + GetArmorTypeKey(a) + "_desc");
		}

		private static string GetArmorTypeKey(Item.ARMOR_TYPE a)
		{
			// The key is built from the lower-cased enum name; a member with no matching
			// localization entry gives whatever Localize returns for an unknown key.
			return "loca_armor_type_" + a.ToString().ToLower();
		}

		public static string GetArmorTypeName(Item.ARMOR_TYPE a)
		{
			return LocaUtil.Localize(GetArmorTypeKey(a));
		}

		public static string GetItemEffectName(Item.ITEM_EFFECT_TYPE a)
		{
			return LocaUtil.Localize("loca_effect_type_" + a.ToString().ToLower());
		}

		public static string GetWeaponTypeName(Item.WEAPON_TYPE a)
		{
			return LocaUtil.Localize("loca_weapon_type_" + a.ToString().ToLower());
		}

		public static string GetDamageTypeName(Game.Core.DamageType a)
		{
			return LocaUtil.Localize("loca_damage_type_" + a.ToString().ToLower());
		}

		public static string GetHeroClassName(Hero.Class a)
		{
			return LocaUtil.Localize("loca_hero_class_" + a.ToString().ToLower());
		}

		public static string GetJewelryTypeName(Item.JEWLERY_TYPE a)
		{
			return LocaUtil.Localize("loca_jewelry_type_" + a.ToString().ToLower());
		}

		public static float GetTotalEquippedPower(Hero.Hero a)
		{
			float num = 0f;
			Item.EquipableItem[] array = a.GetEquippedItems();
			// Sums the power of every item in every equipped slot, unlike GetDamagePerSecond,
			// which reads only the hands; empty slots are skipped.
			foreach (Item.EquipableItem equipableItem in array)
			{
				if (equipableItem != null)
				{
					num += equipableItem.GetCraftedData().power;
				}
			}
			return num;
		}

		private static void AddEquippedPowerAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, Hero.Hero b)
		{
			float num = GetTotalEquippedPower(b);
			// The total is shown with zero decimal digits, while Value keeps the unrounded sum.
			KeyValuePair<string, FormattedAttributeBase> keyValuePair = CreateAttributeEntry(ref a, StringTable.GetString2(50645), num, 0, false, 1, string.Empty, string.Empty, false);
			keyValuePair.Value.Value = num;
			keyValuePair.Value.SortOrder = GetEffectOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 2;
		}

		public static KeyValuePair<string, FormattedAttributeBase> AddHeroBaseAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, Hero.Hero b)
		{
			// The list key stays the string-table label, but Name is then changed to "_village".
			// The whole list is sorted again, so the caller gets a list that is already in order.
			KeyValuePair<string, FormattedAttributeBase> result = CreateAttributeEntry(ref a, StringTable.GetString2(50666), b.GetBaseAttributeValue(), 0, true, 1, string.Empty, string.Empty, false);
			result.Value.Value = b.GetBaseAttributeValue();
			result.Value.Name = "_village";
			SortByOrder(a);
			return result;
		}

		public static KeyValuePair<string, FormattedAttributeBase> AddHeroEffectAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, Hero.Hero b, Item.ITEM_EFFECT_TYPE c, bool d)
		{
			// The effect value comes from HeroUtil. It passes no prefix or suffix, so the line
			// shows only the effect key's format and the number.
			float num = HeroUtil.GetEffectValue(b, c);
			KeyValuePair<string, FormattedAttributeBase> result = AddEffectAttribute(ref a, c, num, d, string.Empty, string.Empty);
			result.Value.Value = num;
			result.Value.SortOrder = GetEffectOrder(c);
			return result;
		}

		public static List<KeyValuePair<string, FormattedAttributeBase>> BuildEquipableItemAttributes(EquipableItem a, bool b = true, bool c = false)
		{
			// Effects of the same type and modifier are summed first, so the item shows one line
			// per pair.
			List<KeyValuePair<string, FormattedAttributeBase>> list = MergeItemEffectAttributes(a.GetEffects(), b, c);
			if (a.GetWeaponType() != Item.WEAPON_TYPE.NONE && a.GetCraftedData().weaponAttributes != null)
			{
				// The damage-type line follows just after the poison resistance line. The damage
				// and speed lines sit just before strength, at minus 2 and minus 1.
				AddAttribute(ref list, StringTable.GetString2(50716), GetDamageTypeName(a.GetDamageType()), GetEffectSortOrder(Item.ITEM_EFFECT_TYPE.POISON_RESISTANCE) + 1);
				AddAttribute(ref list, StringTable.GetString2(40982), TextUtil.FormatFloat(a.GetCraftedData().weaponAttributes.baseDamage, 2, 1, false), GetEffectSortOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 2);
				AddAttribute(ref list, StringTable.GetString2(50739), TextUtil.FormatFloat(a.GetCraftedData().weaponAttributes.attackSpeed, 2, 1, false), GetEffectSortOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 1);
			}
			if (a.ItemRecipeBlueprint().armorAttributes != null)
			{
				// Armor type is read from the recipe blueprint, not from the crafted data, and is
				// placed five steps after poison resistance.
				AddAttribute(ref list, StringTable.GetString2(50764), GetArmorTypeName(a.ItemRecipeBlueprint().armorAttributes.armorType), GetEffectSortOrder(Item.ITEM_EFFECT_TYPE.POISON_RESISTANCE) + 5);
			}
			// The name line sorts second to last (int.MaxValue - 1); only the handedness line, at
			// int.MaxValue, comes after it.
			AddAttribute(ref list, StringTable.GetString2(50785), LocaUtil.Localize(a.GetName()), int.MaxValue - 1);
			// Power is rounded to a whole number and put 20 steps before strength, so it leads the
			// list, ahead of the scaling lines (minus 9).
			AddAttribute(ref list, StringTable.GetString2(40961), TextUtil.FormatInteger(Mathf.RoundToInt(a.GetCraftedData().power)), GetEffectSortOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 20);
			AddWeaponHandednessAttribute(a, ref list);
			SortByOrder(list);
			return list;
		}

		private static void AddWeaponHandednessAttribute(EquipableItem a, ref List<KeyValuePair<string, FormattedAttributeBase>> b)
		{
			Item.EQUIPABLE_ITEM_TYPE itemType = a.ItemEquipType();
			string a2 = string.Empty;
			// Weapons get a one-handed or two-handed label and offhand items their own label;
			// every other equip type gets no handedness line.
			switch (itemType)
			{
			case EQUIPABLE_ITEM_TYPE.WEAPON:
				a2 = ((!Item.WeaponInfo.IsTwoHanded(a.GetWeaponType())) ? StringTable.GetString2(50864) : StringTable.GetString2(50831));
				break;
			case EQUIPABLE_ITEM_TYPE.OFFHAND:
				a2 = StringTable.GetString2(50798);
				break;
			}
			if (!string.IsNullOrEmpty(a2))
			{
				AddAttribute(ref b, StringTable.GetString2(50897), LocaUtil.Localize(a2), int.MaxValue);
			}
		}

		public static List<KeyValuePair<string, FormattedAttributeBase>> BuildEffectDifferenceAttributes(EquipableItem a)
		{
			Dictionary<string, Item.ItemEffect> dictionary = new Dictionary<string, Item.ItemEffect>();
			Dictionary<string, Item.ItemEffect> dictionary2 = new Dictionary<string, Item.ItemEffect>();
			// Current effects, keyed by type plus modifier; merging first means duplicates are
			// already summed.
			foreach (KeyValuePair<string, FormattedAttributeBase> current in MergeItemEffectAttributes(a.GetEffects(), true, false))
			{
				dictionary[GetEffectKey(current.Value.Effect)] = current.Value.Effect;
			}
			// Effects of the crafted base item, keyed the same way, to subtract from the current
			// ones.
			List<KeyValuePair<string, FormattedAttributeBase>> items = AttributeUtil.MergeItemEffectAttributes(a.GetCraftedData().baseItemEffects.ToArray(), true, false);
			foreach (KeyValuePair<string, FormattedAttributeBase> item in items)
			{
				dictionary2[GetEffectKey(item.Value.Effect)] = item.Value.Effect;
			}
			List<Item.ItemEffect> list = new List<Item.ItemEffect>();
			// Only effects present now are walked, so an effect found only in the base set gives
			// no line.
			foreach (Item.ItemEffect value in dictionary.Values)
			{
				if (dictionary2.ContainsKey(GetEffectKey(value)))
				{
					Item.ItemEffect itemEffect = new Item.ItemEffect();
					itemEffect.type = value.type;
					itemEffect.modifier = value.modifier;
					// Example: STRENGTH with ADD at 12 now and 10 in the base gives a new effect
					// of 2; equal values give 0 and are dropped.
					itemEffect.value = (float)value.value - (float)dictionary2[GetEffectKey(value)].value;
					if ((float)itemEffect.value != 0f)
					{
						list.Add(itemEffect);
					}
				}
				else
				{
					// An effect with no base counterpart is listed with its full value.
					list.Add(value);
				}
			}
			// The differences go through the merge again to get their display text and sort
			// orders.
			return MergeItemEffectAttributes(list.ToArray());
		}

		public static void AddAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, string b, string c, int d)
		{
			// Value is fixed at 0 for these text-only lines; only the order argument places them.
			a.Add(new KeyValuePair<string, FormattedAttributeBase>(b, CreateOrderedFormattedAttribute(b, 0, c, d)));
		}

		public static FormattedAttributeBase CreateFormattedAttributeBase(string a, int b, string c)
		{
			return new FormattedAttributeBase
			{
				Name = a,
				Value = b,
				DisplayText = c
			};
		}

		public static FormattedAttribute CreateFormattedAttribute(string a, int b, string c)
		{
			return new FormattedAttribute
			{
				Name = a,
				Value = b,
				DisplayText = c
			};
		}

		public static FormattedAttribute CreateOrderedFormattedAttribute(string a, int b, string c, int d)
		{
			FormattedAttribute formattedAttribute = CreateFormattedAttribute(a, b, c);
			formattedAttribute.SortOrder = d;
			return formattedAttribute;
		}

		public static string GetAttributeCategory(FormattedAttributeBase a)
		{
			// Maps the source tags "_craft", "_affix" and "_unique" to their group keys; a null or
			// any other name gives an empty string.
			string name = a.Name;
			if (name != null)
			{
				switch (name)
				{
				case "_craft":
					return "_craftedStats";
				case "_affix":
					return "_additionalStats";
				case "_unique":
					return "_uniqueStats";
				}
			}
			return string.Empty;
		}

		public static string JoinAttributeText(List<KeyValuePair<string, FormattedAttributeBase>> a, bool b = false, bool c = false)
		{
			string text = string.Empty;
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, FormattedAttributeBase> current in a)
			{
				// The flag is passed to each line's own GetFormattedText.
				list.Add(current.Value.GetFormattedText(b));
			}
			if (list.Count > 0)
			{
				string str = text;
				// Lines are joined with a string-table separator, or with a blank line between
				// them when c is set. An empty input list returns an empty string.
				string separator = (!c) ? StringTable.GetString2(36567) : "\n\n";
				text = str + string.Join(separator, list.ToArray());
			}
			return text;
		}

		public static KeyValuePair<string, FormattedAttributeBase> AddFormattedAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, string b, string c)
		{
			// The attribute's Name and the pair's key are the same string. Value and SortOrder
			// keep their defaults until the caller sets them.
			KeyValuePair<string, FormattedAttributeBase> keyValuePair = new KeyValuePair<string, FormattedAttributeBase>(b, CreateFormattedAttribute(b, c));
			a.Add(keyValuePair);
			return keyValuePair;
		}

		public static FormattedAttribute CreateFormattedAttribute(string a, string b)
		{
			return new FormattedAttribute
			{
				DisplayText = b,
				Name = a
			};
		}

		private static KeyValuePair<string, FormattedAttributeBase> AddEffectAttribute(ref List<KeyValuePair<string, FormattedAttributeBase>> a, Item.ITEM_EFFECT_TYPE b, float c, bool d, string e = "", string f = "")
		{
			// Flat stats and resistances are floored to whole numbers. Regeneration and on-hit
			// values keep two decimals. Chances and the scaling types use one digit, a factor of
			// 100 and the percent format. Any other type falls back to the floored form.
			switch (b)
			{
			case Item.ITEM_EFFECT_TYPE.STRENGTH:
			case Item.ITEM_EFFECT_TYPE.DEXTERITY:
			case Item.ITEM_EFFECT_TYPE.INTELLECT:
			case Item.ITEM_EFFECT_TYPE.HEALTH:
			case Item.ITEM_EFFECT_TYPE.MANA:
			case Item.ITEM_EFFECT_TYPE.PHYSICAL_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.FIRE_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.COLD_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.HOLY_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.LIGHTNING_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.ARCANE_RESISTANCE:
			case Item.ITEM_EFFECT_TYPE.POISON_RESISTANCE:
				// The key of the line is the enum name, so callers and GetEffectKey-based maps
				// line up by type.
				return AddRoundedAttributeEntry(ref a, b.ToString(), c, d, e, f);
			case Item.ITEM_EFFECT_TYPE.HEALTH_REGEN:
			case Item.ITEM_EFFECT_TYPE.MANA_REGEN:
			case Item.ITEM_EFFECT_TYPE.HEALTH_ON_HIT:
			case Item.ITEM_EFFECT_TYPE.MANA_ON_HIT:
				return CreateAttributeEntry(ref a, b.ToString(), c, 2, d, 1, e, f, false);
			case Item.ITEM_EFFECT_TYPE.CRIT_CHANCE:
			case Item.ITEM_EFFECT_TYPE.CRIT_DAMAGE:
			case Item.ITEM_EFFECT_TYPE.DODGE_CHANCE:
			case Item.ITEM_EFFECT_TYPE.BLOCK_CHANCE:
			case Item.ITEM_EFFECT_TYPE.STR_SCALING:
			case Item.ITEM_EFFECT_TYPE.DEX_SCALING:
			case Item.ITEM_EFFECT_TYPE.INT_SCALING:
				return CreateAttributeEntry(ref a, b.ToString(), c, 1, d, 100, e, f, true);
			default:
				return AddRoundedAttributeEntry(ref a, b.ToString(), c, d, e, f);
			}
		}

		private static KeyValuePair<string, FormattedAttributeBase> AddRoundedAttributeEntry(ref List<KeyValuePair<string, FormattedAttributeBase>> a, string b, float c, bool d, string e = "", string f = "", bool g = false)
		{
			string keyStr = b;
			string keyStr2 = GetAttributeFormatKey(g);
			// The six format arguments are an opening bracket, the prefix, a closing bracket, the
			// suffix, a colon with a space, and the number; the localized format decides which of
			// them it shows.
			string[] args = new string[6]
			{
				"[",
				e,
				"]",
				f,
				": ",
				TextUtil.FormatFloat(FloorValue(c), 0, 1, d)
			};
			return AddFormattedAttribute(ref a, keyStr, LocaUtil.Localize(keyStr2, args));
		}

		public static KeyValuePair<string, FormattedAttributeBase> CreateAttributeEntry(ref List<KeyValuePair<string, FormattedAttributeBase>> a, string b, float c, int d, bool e, int f = 1, string g = "", string h = "", bool i = false)
		{
			string keyStr = b;
			string keyStr2 = GetAttributeFormatKey(i);
			// The same six arguments as the rounded form, but the number is not floored; it is
			// formatted with d digits, factor f and the spacing flag e.
			string[] args = new string[6]
			{
				"[",
				g,
				"]",
				h,
				": ",
				TextUtil.FormatFloat(c, d, f, e)
			};
			return AddFormattedAttribute(ref a, keyStr, LocaUtil.Localize(keyStr2, args));
		}

		private static string GetAttributeFormatKey(bool a)
		{
			// True chooses the percent layout and false the plain value layout.
			return a ? LocaKeys.PercentAttribute : LocaKeys.ValueAttribute;
		}

		private static int FloorValue(float a)
		{
			return Mathf.FloorToInt(a);
		}

		private static int GetEffectOrder(Item.ITEM_EFFECT_TYPE a)
		{
			switch (a)
			{
			default:
				// Example: an effect whose enum value is 3 sorts at 30. The gap of ten leaves room
				// for lines placed a few steps from an effect.
				return (int)a * 10;
			case Item.ITEM_EFFECT_TYPE.ARMOR:
				// Armor is moved to just after mana (mana's order plus 5), whatever its own enum
				// value is.
				return GetEffectOrder(Item.ITEM_EFFECT_TYPE.MANA) + 5;
			}
		}

		private static int GetEffectSortOrder(Item.ITEM_EFFECT_TYPE a)
		{
			switch (a)
			{
			default:
				return GetEffectOrder(a);
			case Item.ITEM_EFFECT_TYPE.STR_SCALING:
			case Item.ITEM_EFFECT_TYPE.DEX_SCALING:
			case Item.ITEM_EFFECT_TYPE.INT_SCALING:
				// All three scaling types share one slot nine steps before strength, so among
				// themselves their order is left to the unstable sort.
				return GetEffectOrder(Item.ITEM_EFFECT_TYPE.STRENGTH) - 9;
			}
		}

		private static void SortByOrder(List<KeyValuePair<string, FormattedAttributeBase>> a)
		{
			a.Sort((KeyValuePair<string, FormattedAttributeBase> a2, KeyValuePair<string, FormattedAttributeBase> b) => a2.Value.SortOrder.CompareTo(b.Value.SortOrder));
		}

		private static bool IsAddModifier(Item.ITEM_EFFECT_MODIFIER a)
		{
			switch (a)
			{
			default:
				return false;
			case Item.ITEM_EFFECT_MODIFIER.ADD:
				return true;
			}
		}

		private static string GetModifierKey(Item.ITEM_EFFECT_MODIFIER a)
		{
			// Only the ADD modifier has its name shown, through MergeItemEffectAttributes; other
			// modifiers get an empty suffix text.
			return LocaKeys.EffectModifier + "_modifier_" + a.ToString().ToLower();
		}

		public static FormattedAttributeBase GetTraitAttribute(TraitPath a, float b = 0f)
		{
			KeyValuePair<string, FormattedAttributeBase> keyValuePair = FindTraitAttribute(a, b);
			// Gives the attribute alone, or null when FindTraitAttribute returns its empty pair.
			if (keyValuePair.Value != null)
			{
				return keyValuePair.Value;
			}
			return null;
		}

		public static KeyValuePair<string, FormattedAttributeBase> FindTraitAttribute(TraitPath a, float b = 0f)
		{
			Item.ItemEffect[] array = new Item.ItemEffect[1];
			Item.ITEM_EFFECT_TYPE effectType = a.GetEffectType();
			Item.ITEM_EFFECT_MODIFIER modifier = Item.ITEM_EFFECT_MODIFIER.ADD;
			Item.ItemEffect itemEffect = new Item.ItemEffect();
			itemEffect.type = effectType;
			Item.ItemEffect itemEffect2 = itemEffect;
			float value;
			// A nonzero b replaces the path's total increase; 0 (the default) means use the path's
			// own total.
			if (b != 0f)
			{
				value = b;
			}
			else
			{
				value = a.GetTotalAttributeIncrease();
			}
			itemEffect2.value = value;
			// The trait is always shown as an ADD effect of the path's effect type.
			itemEffect.modifier = modifier;
			array[0] = itemEffect;
			List<KeyValuePair<string, FormattedAttributeBase>> list = MergeItemEffectAttributes(array, true, true);
			if (list.Count > 0)
			{
				// Value is set back to the unrounded effect value, since the merged line holds a
				// formatted string.
				list[0].Value.Value = (float)itemEffect.value;
				return list[0];
			}
			// The empty pair has an empty key and a null value, which GetTraitAttribute turns into
			// null.
			return new KeyValuePair<string, FormattedAttributeBase>(string.Empty, null);
		}

		private static string GetEffectKey(Item.ItemEffect a)
		{
			// The key joins the type and modifier names, so the same type with ADD and with
			// another modifier stay as separate lines.
			return String.Format("{0}{1}", new object[2] { a.type, a.modifier });
		}

		public static List<KeyValuePair<string, FormattedAttributeBase>> MergeItemEffectAttributes(Item.ItemEffect[] a, bool b = true, bool c = false)
		{
			Dictionary<string, Item.ItemEffect> dictionary = new Dictionary<string, Item.ItemEffect>();
			Item.ItemEffect[] array = a;
			foreach (Item.ItemEffect itemEffect in array)
			{
				// The first effect of each key starts a new entry; each later one adds its value
				// to that entry's total.
				string text = GetEffectKey(itemEffect);
				if (dictionary.ContainsKey(text))
				{
					Item.ItemEffect itemEffect2 = dictionary[text];
					itemEffect2.value = (float)itemEffect2.value + (float)itemEffect.value;
				}
				else
				{
					Item.ItemEffect value = new Item.ItemEffect
					{
						modifier = itemEffect.modifier,
						type = itemEffect.type,
						value = itemEffect.value
					};
					dictionary[text] = value;
				}
			}
			// Lines come out in dictionary order, not sorted; callers that need order sort by
			// SortOrder themselves.
			List<KeyValuePair<string, FormattedAttributeBase>> list = new List<KeyValuePair<string, FormattedAttributeBase>>();
			foreach (Item.ItemEffect itemEffect3 in dictionary.Values)
			{
				Item.ITEM_EFFECT_TYPE type = itemEffect3.type;
				float num = itemEffect3.value;
				bool includeSpacing = b;
				string prefix = string.Empty;
				// The suffix is localized with a color code and, for ADD only, the modifier's
				// name.
				string[] args = new string[2] { "^00FF00", IsAddModifier(itemEffect3.modifier) ? LocaUtil.Localize(GetModifierKey(itemEffect3.modifier)) : string.Empty };
				string valueKeySuffix = LocaUtil.Localize(LocaKeys.EffectModifier, args);
				KeyValuePair<string, FormattedAttributeBase> keyValuePair = AddEffectAttribute(ref list, type, num, includeSpacing, prefix, valueKeySuffix);
				keyValuePair.Value.IsEffect = true;
				keyValuePair.Value.Effect = itemEffect3;
				// IsEffect and Effect let BuildEffectDifferenceAttributes read the merged effect
				// back out of each line.
				keyValuePair.Value.SortOrder = GetEffectSortOrder(itemEffect3.type);
			}
			return list;
		}
	}
}
