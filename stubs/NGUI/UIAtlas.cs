// Working replacement for NGUI's UIAtlas and UISpriteData (Unity UI plug-in): an atlas asset that keeps its sprite list and replacement; no texture packing.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField]
	List<UISpriteData> mSprites = new List<UISpriteData>();

	[SerializeField]
	UIAtlas mReplacement;

	/// <summary>The atlas that widgets using this one draw with instead; a loop is refused.</summary>
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value;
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

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null)
		{
			return mReplacement.GetSprite(name);
		}
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (UISpriteData s in mSprites)
		{
			if (s != null && s.name == name)
			{
				return s;
			}
		}
		return null;
	}
}
