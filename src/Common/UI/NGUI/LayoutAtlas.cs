/*
 * Applies an atlas to a sprite and its child sprites for one layout. A MakePixelPerfect marker
 * also makes each sprite pixel-perfect.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.UI.Manager;

namespace Common.UI.NGUI
{
	public class LayoutAtlas : LayoutState<UISprite>
	{
		public UIAtlas atlas;
	
		public override void UpdateLayout()
		{
			// With no atlas assigned, no sprite is touched.
			if (atlas == null)
				return;

			base.UpdateLayout();
		}

		protected override void SetParams(UISprite sprite)
		{
			sprite.atlas = atlas;
			// Pixel-perfect resizing runs only on objects that carry the marker component; other
			// objects keep their size.
			if (sprite.gameObject.GetComponent<MakePixelPerfect>() == null)
				return;

			sprite.MakePixelPerfect();
		}
	}
}
