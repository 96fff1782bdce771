/*
 * A layout list that picks among the LayoutFont components on the same object by UI layout.
 */
using System.Collections.Generic;
using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;

namespace Common.UI.NGUI
{
	public class LayoutFontList : LayoutList<LayoutFont>
	{
		protected override Dictionary<UI_LAYOUT, LayoutFont> CreateRects()
		{
			return new Dictionary<UI_LAYOUT, LayoutFont>();
		}
	}
}
