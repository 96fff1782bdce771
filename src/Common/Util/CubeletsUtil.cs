/*
 * Turns cubelet data into JSON arrays, builds the localization and sprite keys for cubelets, and
 * supplies their labels, colors, popups and gold prices. Tier arithmetic scales a value by powers
 * of two shifting factors from Cubelets, depending on which tier is higher. The color getters all
 * route through getColor, which reads a fixed argument order of cloth, hide, metal, stone and
 * wood. Every member is static and the class holds no state apart from its public color fields.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Util {
	public class CubeletsUtil {
		#region Json methods
		/// <summary>
		/// Emits one object per dictionary entry with "id" as the enum's integer and
		/// "costs_per_tier" as a plain int array, with each ObscuredInt converted as it is read.
		/// </summary>
		public static JArray SerializeCubeletSlots(Dictionary<CUBELET_IDs, ObscuredInt[]> cubelet_ids) {
			JArray json_cubelet_ids = new JArray();
			foreach (var kvp in cubelet_ids) {
				JObject json_cubelet_id = new JObject();
				CUBELET_IDs cubelet_id = kvp.Key;
				json_cubelet_id.Add("id", (int)cubelet_id);

				JArray json_costs_per_tier = new JArray();
				ObscuredInt[] costs_per_tier = kvp.Value;
				foreach (int cost in costs_per_tier) {
					json_costs_per_tier.Add(cost);
				}

				json_cubelet_id.Add("costs_per_tier", json_costs_per_tier);

				json_cubelet_ids.Add(json_cubelet_id);
			}

			return json_cubelet_ids;
		}

		/// <summary>
		/// Merges cubelets that share both id and tier before serializing, so (WOOD, tier 1, amount
		/// 3) and (WOOD, tier 1, amount 2) become one object with amount 5.
		/// </summary>
		public static JArray SerializeCubeletCounts(List<Cubelet> cubelets) {
			// KeyValuePair is a struct, so two keys with the same id and tier compare equal and
			// land on the same dictionary slot.
			Dictionary<KeyValuePair<CUBELET_IDs, int>, int> core_datas = new Dictionary<KeyValuePair<CUBELET_IDs, int>, int>();
			foreach (var cubelet in cubelets) {
				var core_data_key = new KeyValuePair<CUBELET_IDs, int>(cubelet.id, cubelet.tier);
				if (core_datas.ContainsKey(core_data_key)) {
					core_datas[core_data_key] += cubelet.amount;
				}
				else {
					core_datas[core_data_key] = cubelet.amount;
				}
			}

			JArray json_cubelets = new JArray();

			// Output order follows the dictionary's enumeration, not the input list's order.
			foreach (var kvp in core_datas) {
				JObject json_core_data = new JObject();
				json_core_data.Add("id", (int)kvp.Key.Key);
				json_core_data.Add("tier", kvp.Key.Value);
				json_core_data.Add("amount", kvp.Value);

				json_cubelets.Add(json_core_data);
			}

			return json_cubelets;
		}
		#endregion


		#region Utility methods
		/// <summary>
		/// For example, WOOD at tier 2 gives "cubelet_wood_t2".
		/// </summary>
		public static string BuildCubeletKey(CUBELET_IDs cubelet_id, int tier) {
			return "cubelet_" + cubelet_id.ToString().ToLower() + "_t" + tier;
		}

		/// <summary>
		/// Always uses tier 0, so every tier of one id shares this key; FormatCubeletLabel uses it
		/// to look up the localized name.
		/// </summary>
		public static string BuildCubeletKeyName(CUBELET_IDs cubelet_id) {
			return "cubelet_" + cubelet_id.ToString().ToLower() + "_t0";
		}

		/// <summary>
		/// Same prefix and lowercased id as the keys above, with no tier suffix, for example
		/// "cubelet_wood".
		/// </summary>
		public static string GetCubeletSpritePath(CUBELET_IDs cubelet_id) {
			return "cubelet_" + cubelet_id.ToString().ToLower();
		}

		/// <summary>
		/// Fills the "cubelet_name" template with two name/value pairs: a string-table entry paired
		/// with the localized name, and "tier" paired with the formatted tier.
		/// </summary>
		public static string FormatCubeletLabel(Cubelet cubelet) {
			return LocaUtil.GetText("cubelet_name", new string[] { Helpers.StringTable.GetString2(18086), LocaUtil.GetText(CubeletsUtil.BuildCubeletKeyName(cubelet.id)), "tier", TextUtil.FormatInteger(cubelet.tier) });
		}

		/// <summary>
		/// Supplies only the "tier" pair to the same template used by FormatCubeletLabel.
		/// </summary>
		public static string FormatTierLabel(int tier) {
			return LocaUtil.GetText("cubelet_name", new string[] { "tier", TextUtil.FormatInteger(tier) });
		}

		/// <summary>
		/// Moving to a higher tier multiplies by DECIMAL_SHIFTING_FACTOR once per tier of
		/// difference, and moving to a lower tier multiplies by TIER_SHIFTING_FACTOR once per tier;
		/// equal tiers return value_in unchanged.
		/// </summary>
		public static int ApplyTierGrowth(int tier_current, int tier_in, int value_in) {
			int diff = 0;
			int value_out = value_in;
			// Example: tier_current 2 and tier_in 4 run the loop twice, giving value_in ×
			// DECIMAL_SHIFTING_FACTOR².
			if (tier_in > tier_current) {
				value_out = value_in;
				for (; diff < (tier_in - tier_current); diff++) {
					value_out *= Cubelets.DECIMAL_SHIFTING_FACTOR;
				}
			}
			else if (tier_in < tier_current) {
				value_out = value_in;
				for (; diff < (tier_current - tier_in); diff++) {
					value_out *= Cubelets.TIER_SHIFTING_FACTOR;
				}
			}

			return value_out;
		}

		/// <summary>
		/// Divides once per tier that tier_in lies above tier_current, and each step truncates as
		/// integer division does; with tier_in at or below tier_current the loop never runs.
		/// </summary>
		public static int ApplyTierDecay(int tier_current, int tier_in, int value_in) {
			int value_out = value_in;
			// Example: tier_current 1 and tier_in 3 give (value_in / DECIMAL_SHIFTING_FACTOR) /
			// DECIMAL_SHIFTING_FACTOR.
			for (int diff = 0; diff < (tier_in - tier_current); diff++) {
				value_out /= Cubelets.DECIMAL_SHIFTING_FACTOR;
			}
			return value_out;
		}

		/// <summary>
		/// Builds TIER_SHIFTING_FACTOR raised to (tier_current − tier_in) and then scales value_in
		/// by it; when tier_in is at or above tier_current the factor stays 1.
		/// </summary>
		public static int ComputeTierFactor(int tier_current, int tier_in, int value_in) {
			int value_out = 1;
			for (int diff = 0; diff < (tier_current - tier_in); diff++) {
				value_out *= Cubelets.TIER_SHIFTING_FACTOR;
			}
			return value_out * value_in;
		}

		// UI

		public static Color PrimaryClothColor = ColorUtil.FromRgb(0x94, 0x5C, 0x74);
		/// <summary>
		/// Each material has primary, secondary and tertiary palette entries; the fields are public
		/// and mutable, so reassigning one changes what the matching getter returns afterwards.
		/// </summary>
		public static Color PrimaryMetalColor = ColorUtil.FromRgb(0x57, 0x84, 0x94);
		public static Color PrimaryWoodColor = ColorUtil.FromRgb(0x5B, 0x79, 0x55);
		public static Color PrimaryHideColor = ColorUtil.FromRgb(0x6D, 0x51, 0x20);
		public static Color PrimaryStoneColor = ColorUtil.FromRgb(0x80, 0x79, 0x70);

		public static Color SecondaryClothColor = ColorUtil.FromRgb(0x30, 0x1E, 0x1B);
		public static Color SecondaryMetalColor = ColorUtil.FromRgb(0x04, 0x3f, 0x55);
		public static Color SecondaryWoodColor = ColorUtil.FromRgb(0x2D, 0x34, 0x24);
		public static Color SecondaryHideColor = ColorUtil.FromRgb(0x39, 0x1F, 0x2);
		public static Color SecondaryStoneColor = ColorUtil.FromRgb(0x43, 0x3B, 0x32);

		public static Color TertiaryClothColor = ColorUtil.FromRgb(0x2A, 0x27, 0x2F);
		public static Color TertiaryMetalColor = ColorUtil.FromRgb(0x2C, 0x3D, 0x47);
		public static Color TertiaryWoodColor = ColorUtil.FromRgb(0x2D, 0x3A, 0x34);
		public static Color TertiaryHideColor = ColorUtil.FromRgb(0x2D, 0x31, 0x2F);
		public static Color TertiaryStoneColor = ColorUtil.FromRgb(0x33, 0x3D, 0x47);

		/// <summary>
		/// Callers must pass colors in the order cloth, hide, metal, stone, wood, because the
		/// switch reads those fixed indices.
		/// </summary>
		private static Color getColor(CUBELET_IDs id, params Color[] colors) {
			// Returns white when fewer colors are passed than CUBELET_IDs has values, or when id
			// is not one of the five listed cases.
			if (colors.Length >= Enum.GetValues(typeof(CUBELET_IDs)).Length) {
				switch (id) {
				case CUBELET_IDs.CLOTH: return colors[0];
				case CUBELET_IDs.HIDE: return colors[1];
				case CUBELET_IDs.STONE: return colors[3];
				case CUBELET_IDs.METAL: return colors[2];
				case CUBELET_IDs.WOOD: return colors[4];
				}
			}

			return Color.white;
		}

		public static Color GetPrimaryColor(CUBELET_IDs id) {
			return getColor(id, PrimaryClothColor, PrimaryHideColor, PrimaryMetalColor, PrimaryStoneColor, PrimaryWoodColor);
		}

		public static Color GetSecondaryColor(CUBELET_IDs id) {
			return getColor(id, SecondaryClothColor, SecondaryHideColor, SecondaryMetalColor, SecondaryStoneColor, SecondaryWoodColor);
		}

		public static Color GetTertiaryColor(CUBELET_IDs id) {
			return getColor(id, TertiaryClothColor, TertiaryHideColor, TertiaryMetalColor, TertiaryStoneColor, TertiaryWoodColor);
		}
		#endregion
		#region Misc methods

		public static bool IsCubeletItem(ITEM_TYPE item_type) {
			return item_type == ITEM_TYPE.CUBELET;
		}

		public static void ShowCubeletTierPopup(int tier) {
			String title = LocaUtil.GetText("cubelet_not_enough_title");
			// The description's "amount" placeholder is filled with DECIMAL_SHIFTING_FACTOR.
			String desc = LocaUtil.GetText("cubelet_not_enough", new string[] { "amount", TextUtil.FormatInteger(Cubelets.DECIMAL_SHIFTING_FACTOR) });

			var popup = PopUpUtil.ShowPopUp(title, desc, null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, false, null, 0);
		}

		public static void ShowCubeletErrorPopup() {
			// Title and description are passed to ShowPopUp as these key strings as they stand.
			String title = "cubelet_not_enough_vip_title";
			String desc = "cubelet_not_enough_vip_desc";

			var popup = PopUpUtil.ShowPopUp(title, desc, null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
		}

		/// <summary>
		/// Looks up the conversion blueprint for the tier in the static object data, casts it, and
		/// uses its price_per_cubelet as the gold amount.
		/// </summary>
		public static Currency CreateCubeletGoldPrice(int tier) {
			return new Currency(CURRENCY_IDs.GOLD, Helpers.CubeletConversionCaster.Cast(ObjectManagerHub.Instance.Static.CubeletConversions.GetBlueprint(tier)).price_per_cubelet);
		}
		#endregion
	}
}
