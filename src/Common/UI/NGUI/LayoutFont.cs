/*
 * Applies a bitmap font and font size to a label and its child labels when a given layout is
 * selected.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.UI.Manager;

namespace Common.UI.NGUI
{
	public class LayoutFont : LayoutState<UILabel>
	{
		public UILabel label = null;
		public UIFont font = null;
		public int fontSize = 0;
	
		public override void UpdateLayout()
		{
			// Both a font and a positive size are needed. For example, fontSize 0 leaves every
			// label unchanged.
			if (font == null || fontSize <= 0)
				return;

			base.UpdateLayout();
		}

		protected override void SetParams(UILabel component)
		{
			component.bitmapFont = font;
			component.fontSize = fontSize;
		}
	}
}
