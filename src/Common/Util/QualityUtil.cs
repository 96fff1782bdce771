using Common.Item;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// What an item quality looks like: its loca key and the colour its names are written in.
	/// </summary>
	public static class QualityUtil
	{
		/// <summary>
		/// The loca key of the quality's name, e.g. "quality_epic".
		/// </summary>
		public static string GetQualityKey(ITEM_QUALITY quality)
		{
			return "quality_" + quality.ToString().ToLower();
		}

		public static Color Color(ITEM_QUALITY quality)
		{
			switch (quality)
			{
				case ITEM_QUALITY.UNCOMMON:
					return ColorUtil.ColorGreen;
				case ITEM_QUALITY.RARE:
					return ColorUtil.ColorBlue;
				case ITEM_QUALITY.EPIC:
					return ColorUtil.FromRgb(163, 53, 238);
				case ITEM_QUALITY.LEGENDARY:
					return ColorUtil.NGUI_GOLD;
				default:
					return ColorUtil.WHITE;
			}
		}
	}
}
