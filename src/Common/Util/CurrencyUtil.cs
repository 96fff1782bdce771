/*
 * Maps currency ids to localization keys and localized strings, and to tint colors for four UI
 * layers. Each color getter passes three palette fields to getColor, which picks one by currency.
 * Any currency other than gold, souls or skulls falls back to white.
 */
using Game.Core;
using Common.Item;

namespace Common.Util
{
	public class CurrencyUtil
	{
		#region Utility methods
		/// <summary>
		/// Skulls, souls and xp have explicit cases, and every other id follows the default's
		/// pattern.
		/// </summary>
		public static string GetCurrencyKey(CURRENCY_IDs currency_id) {
			switch(currency_id) {
				case CURRENCY_IDs.SKULLS:
					return "currency_skulls";
				case CURRENCY_IDs.SOULS:
					return "currency_souls";
				case CURRENCY_IDs.XP:
					return "currency_xp";
				default:
					// Lowercases the whole string, so GOLD becomes "currency_gold".
					return ("currency_" + currency_id).ToLower();
			}
		}

		/// <summary>
		/// Uses the lowercased enum name itself as the localization key, with no "currency_"
		/// prefix.
		/// </summary>
		public static string GetCurrencyLocalizedName(CURRENCY_IDs currency_id)
		{
			return LocaUtil.GetText(currency_id.ToString().ToLower());
		}

		/// <summary>
		/// Appends LocaUtil.DescSuffix to the same lowercased name to select the description entry.
		/// </summary>
		public static string GetCurrencyLocalizedText(CURRENCY_IDs currency_id)
		{
			return LocaUtil.GetText(currency_id.ToString().ToLower() + LocaUtil.DescSuffix);
		}
		#endregion


		// UI

		private static UnityEngine.Color COLOR_GOLD = UnityEngine.Color.white;
		/// <summary>
		/// Several of these fields are plain white, so getters that return them give no tint.
		/// </summary>
		private static UnityEngine.Color COLOR_GOLD_BASE = UnityEngine.Color.white;
		private static UnityEngine.Color COLOR_SOULS_BASE = UnityEngine.Color.white;
		private static UnityEngine.Color COLOR_SOULS = ColorUtil.FromRgb (0x97, 0x8E, 0xC2);
		private static UnityEngine.Color COLOR_SKULLS = ColorUtil.FromRgb (0xDC, 0xA3, 0x00);
		private static UnityEngine.Color COLOR_REROLLS = ColorUtil.FromRgb (0xA3, 0x37, 0xAB);
		private static UnityEngine.Color COLOR_GOLD_LIGHT = ColorUtil.FromRgb (0x97, 0x8E, 0xC2);
		private static UnityEngine.Color COLOR_SOULS_LIGHT = ColorUtil.FromRgb (0xFF, 0xF0, 0x89);
		private static UnityEngine.Color COLOR_SKULLS_LIGHT = ColorUtil.FromRgb (0xF8, 0xB8, 0xF9);
		private static UnityEngine.Color COLOR_GOLD_TRANSLUCENT = ColorUtil.FromRgb (0x97, 0x8f, 0xc4, 0xA6);
		private static UnityEngine.Color COLOR_SOULS_TRANSLUCENT = ColorUtil.FromRgb (0xDC, 0xA3, 0x00, 0xA6);
		private static UnityEngine.Color COLOR_SKULLS_TRANSLUCENT = ColorUtil.FromRgb (0xa6, 0x3e, 0xa8, 0xA6);

		/// <summary>
		/// In getColor, the first argument goes to gold, the second to skulls and the third to
		/// souls.
		/// </summary>
		public static UnityEngine.Color GetBaseColor(CURRENCY_IDs currency_id)
		{
			return getColor(currency_id, COLOR_GOLD_BASE, COLOR_GOLD, COLOR_SOULS_BASE);
		}

		public static UnityEngine.Color GetMidColor(CURRENCY_IDs currency_id)
		{
			return getColor(currency_id, COLOR_SKULLS, COLOR_SOULS, COLOR_REROLLS);
		}

		public static UnityEngine.Color GetHighColor(CURRENCY_IDs currency_id)
		{
			return getColor(currency_id, COLOR_SOULS_LIGHT, COLOR_GOLD_LIGHT, COLOR_SKULLS_LIGHT);
		}

		public static UnityEngine.Color GetTopColor(CURRENCY_IDs currency_id)
		{
			return getColor(currency_id, COLOR_SOULS_TRANSLUCENT, COLOR_GOLD_TRANSLUCENT, COLOR_SKULLS_TRANSLUCENT);
		}

		private static UnityEngine.Color getColor(CURRENCY_IDs id, params UnityEngine.Color[] colors)
		{
			// Fewer than three colors, or any currency not listed in the switch, returns white.
			if(colors.Length >= 3) {
				switch(id){
					case CURRENCY_IDs.GOLD:return colors[0];
					case CURRENCY_IDs.SOULS:return colors[2];
					case CURRENCY_IDs.SKULLS:return colors[1];
				}
			}

			return UnityEngine.Color.white;
		}
	}
}
