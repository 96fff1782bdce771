using UnityEngine;

/// <summary>
/// A sprite with part of it cut away: ClipTopLeft pixels from its left and its top edge (the
/// liquid of a filling button, the glow of a meter).
/// </summary>
public class UIClippedSprite : UISprite
{
	[SerializeField]
	Vector2 mClipTopLeft;

	public Vector2 ClipTopLeft
	{
		get { return mClipTopLeft; }
		set
		{
			if (mClipTopLeft != value)
			{
				mClipTopLeft = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Moves the sprite onto whole pixels, so it is drawn without blur.
	/// </summary>
	public void SnapToPixel()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}
