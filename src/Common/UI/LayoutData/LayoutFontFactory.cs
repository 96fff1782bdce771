using System.Collections.Generic;
using Common.ObjectManager;

namespace Common.UI.LayoutData
{
	/// <summary>
	/// Picks a font's variant for a layout and language from the UI manager's font table.
	/// </summary>
	public static class LayoutFontFactory
	{
		/// <summary>
		/// The variant made for the layout that fits the language, else the first variant that
		/// fits the language, else the font's first variant.
		/// </summary>
		public static LayoutFont CreateLayoutFont(string name, UI_LAYOUT layout, string language)
		{
			List<LayoutFont> variants = ObjectManagerHub.Instance.DialogManager.GetLayoutFonts(name);
			LayoutFont fallback = null;
			foreach (LayoutFont variant in variants)
			{
				if (!string.IsNullOrEmpty(variant.language) && variant.language != language)
					continue;
				if (variant.layout == layout)
					return variant;
				if (fallback == null)
					fallback = variant;
			}
			return fallback ?? variants[0];
		}
	}
}
