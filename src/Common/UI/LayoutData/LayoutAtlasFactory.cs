using System.Collections.Generic;
using Common.ObjectManager;

namespace Common.UI.LayoutData
{
	/// <summary>
	/// Picks an atlas's variant for a layout from the UI manager's atlas table.
	/// </summary>
	public static class LayoutAtlasFactory
	{
		/// <summary>
		/// The variant made for the layout, else the atlas's first variant.
		/// </summary>
		public static LayoutDefinition CreateLayoutAtlas(string name, UI_LAYOUT layout)
		{
			List<LayoutDefinition> variants = ObjectManagerHub.Instance.DialogManager.GetLayoutAtlases(name);
			foreach (LayoutDefinition variant in variants)
			{
				if (variant.layout == layout)
					return variant;
			}
			return variants[0];
		}
	}
}
