// Working replacement for NGUI's UISprite (Unity UI plug-in): keeps the atlas and sprite name on top of the widget state; no drawing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField]
	UIAtlas mAtlas;

	[SerializeField]
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				MarkAsChanged();
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}
}
