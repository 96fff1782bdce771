// Working replacement for NGUI's TweenAlpha (Unity UI plug-in): tweens the alpha of the object's widget or panel (or of the first one below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;

	public float to = 1f;

	UIRect Target()
	{
		UIRect rect = GetComponent<UIRect>();
		return rect != null ? rect : GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get
		{
			UIRect rect = Target();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = Target();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
