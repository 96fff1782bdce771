// Working replacement for NGUI's UIAtlas and UISpriteData (Unity UI plug-in): an atlas asset that keeps its sprite list and replacement; no texture packing.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";

	public int x;

	public int y;

	public int width;

	public int height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField]
	List<UISpriteData> mSprites = new List<UISpriteData>();

	[SerializeField]
	UIAtlas mReplacement;

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.spriteList = value;
			}
			else
			{
				mSprites = value;
			}
		}
	}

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
