using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// One gem socket's icon: shows the icon of the gem set into it.
	/// </summary>
	public class GemIcon : MonoBehaviour
	{
		public UISprite icon;

		private Common.Item.Item item;

		public void SetItem(Common.Item.Item item)
		{
			this.item = item;
			if (icon != null)
			{
				icon.spriteName = item.BaseSpriteName();
			}
		}
	}
}
