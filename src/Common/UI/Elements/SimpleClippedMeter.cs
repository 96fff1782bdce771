using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A meter whose fills are clipped sprites: the unfilled part is cut away from the top, as the
	/// game's liquids are, instead of using the sprite's fill amount.
	/// </summary>
	public class SimpleClippedMeter : FramedMeter
	{
		public override void DoLayout()
		{
			base.DoLayout();
			Clip(fill);
			Clip(fillPrevious);
		}

		private static void Clip(UISprite sprite)
		{
			UIClippedSprite clipped = sprite as UIClippedSprite;
			if (clipped != null)
			{
				clipped.ClipTopLeft = new Vector2(0f, clipped.height * (1f - clipped.fillAmount));
				clipped.fillAmount = 1f;
			}
		}
	}
}
