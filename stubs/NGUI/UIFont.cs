// Working replacement for NGUI's UIFont (Unity UI plug-in): a font asset that keeps its dynamic font and its replacement; no glyphs.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField]
	Font mDynamicFont;

	[SerializeField]
	UIFont mReplacement;

	public Font dynamicFont
	{
		get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.dynamicFont = value;
			}
			else
			{
				mDynamicFont = value;
			}
		}
	}

	/// <summary>The font that labels using this one draw with instead; a loop is refused.</summary>
	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			UIFont rep = value;
			if (rep == this)
			{
				rep = null;
			}
			if (mReplacement != rep)
			{
				if (rep != null && rep.replacement == this)
				{
					rep.replacement = null;
				}
				mReplacement = rep;
			}
		}
	}
}
