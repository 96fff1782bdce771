// Working replacement for NGUI's UIProgressBar (Unity UI plug-in): a 0..1 value that runs onChange with UIProgressBar.current set and fills its foreground sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	protected UIWidget mFG;

	[SerializeField]
	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue != v)
			{
				mValue = v;
				ForceUpdate();
				if (current == null)
				{
					current = this;
					try
					{
						EventDelegate.Execute(onChange);
					}
					finally
					{
						current = null;
					}
				}
			}
		}
	}

	/// <summary>Shows the value on a filled foreground sprite.</summary>
	public virtual void ForceUpdate()
	{
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillAmount = value;
		}
	}
}
