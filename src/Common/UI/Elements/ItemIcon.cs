using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows an item's icon in a sprite; no item (null) shows nothing. Rendered icons (items that
	/// implement IRenderableIcon) are loaded only while the icon is visible in the GUI.
	/// </summary>
	public class ItemIcon : MonoBehaviour
	{
		public UISprite sprite;

		private Common.Item.Item item;

		public bool VisibleInGUI { get; set; }

		public void Set(Common.Item.Item newItem)
		{
			item = newItem;
			if (sprite == null)
			{
				return;
			}
			sprite.enabled = item != null;
			sprite.spriteName = item != null ? item.BaseSpriteName() : string.Empty;
		}

		/// <summary>
		/// Loads a rendered item's icon into the sprite; other items keep their sprite.
		/// </summary>
		public void RenderIcon()
		{
			IRenderableIcon renderable = item as IRenderableIcon;
			if (renderable != null && sprite != null)
			{
				VisibleInGUI = true;
				sprite.spriteName = renderable.GetDisplayName();
			}
		}

		public void SetAlpha(float alpha)
		{
			if (sprite != null)
			{
				sprite.alpha = alpha;
			}
		}
	}
}
