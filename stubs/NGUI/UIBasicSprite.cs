// Working replacement for NGUI's UIBasicSprite (Unity UI plug-in): the sprite type, fill and flip settings shared by UISprite and UITexture; no drawing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled
	}

	public enum Flip
	{
		Nothing,
		Horizontally
	}

	[SerializeField]
	protected Type mType = Type.Simple;

	[SerializeField]
	protected float mFillAmount = 1f;

	[SerializeField]
	protected Flip mFlip = Flip.Nothing;

	public virtual Type type
	{
		get { return mType; }
		set
		{
			if (mType != value)
			{
				mType = value;
				MarkAsChanged();
			}
		}
	}

	public Flip flip
	{
		get { return mFlip; }
		set
		{
			if (mFlip != value)
			{
				mFlip = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>How much of a filled sprite shows, 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mFillAmount != v)
			{
				mFillAmount = v;
				MarkAsChanged();
			}
		}
	}
}
