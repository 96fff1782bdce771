// Working replacement for NGUI's UITexture (Unity UI plug-in): a widget that keeps its texture; no drawing.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField]
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set
		{
			if (mTexture != value)
			{
				mTexture = value;
				MarkAsChanged();
			}
		}
	}
}
