/*
 * A layout list that picks among the LayoutAtlas components on the same object by UI layout.
 */
using System.Collections.Generic;
using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;

namespace Common.UI.NGUI
{
	public class LayoutAtlasList : LayoutList<LayoutAtlas>
	{
		protected override Dictionary<UI_LAYOUT, LayoutAtlas> CreateRects()
		{
			return new Dictionary<UI_LAYOUT, LayoutAtlas>();
		}
	}
}
