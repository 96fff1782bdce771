// Working replacement for NGUI's UITweener (Unity UI plug-in): the base of the tweens; advances its factor by Time (unscaled when ignoreTimeScale) after the delay, with easing, and at the end disables itself and runs onFinished with UITweener.current set.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>The easings the game sets.</summary>
	public enum Method
	{
		Linear,
		EaseIn,
		BounceIn
	}

	/// <summary>Each tween plays once, the one style the game sets.</summary>
	public enum Style
	{
		Once
	}

	public static UITweener current;

	public Method method = Method.Linear;

	public Style style = Style.Once;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public bool ignoreTimeScale = true;

	public float delay;

	public float duration = 1f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public GameObject eventReceiver;

	public string callWhenFinished;

	bool mStarted;

	float mStartTime;

	/// <summary>1 while the tween plays forward, -1 in reverse.</summary>
	float mDirection = 1f;

	float mFactor;

	List<EventDelegate> mTemp;

	/// <summary>The change of the factor per second, signed by the direction of play.</summary>
	public float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1f) * mDirection; }
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected virtual void Start()
	{
		DoUpdate();
	}

	protected void Update()
	{
		DoUpdate();
	}

	protected void DoUpdate()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
		{
			return;
		}
		mFactor += duration == 0f ? 1f : amountPerDelta * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				try
				{
					if (onFinished != null)
					{
						// The list may be changed by its own delegates; what was in it stays unless one-shot.
						mTemp = onFinished;
						onFinished = new List<EventDelegate>();
						EventDelegate.Execute(mTemp);
						foreach (EventDelegate ed in mTemp)
						{
							if (ed != null && !ed.oneShot)
							{
								EventDelegate.Add(onFinished, ed, ed.oneShot);
							}
						}
						mTemp = null;
					}
					if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
					{
						eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
					}
				}
				finally
				{
					current = before;
				}
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	protected virtual void OnDisable()
	{
		mStarted = false;
	}

	/// <summary>Applies the tween at the factor, through the easing method and the curve: EaseIn
	/// squares the factor; BounceIn goes from 0 to 1 in three bounces off 1 that shrink with the
	/// time left.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
		{
			val *= val;
		}
		else if (method == Method.BounceIn)
		{
			val = 1f - Mathf.Abs(Mathf.Cos(val * 2.5f * Mathf.PI)) * (1f - val);
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Plays forward or in reverse from where the tween is; a disabled tween is enabled and restarts its delay.</summary>
	public virtual void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		DoUpdate();
	}

	/// <summary>Goes back to the start of the current direction and applies it.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>The tween of the type on the object (added when missing), reset to play once from the start.</summary>
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.delay = delay;
		comp.mDirection = 1f;
		comp.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished.Clear();
		if (comp.mTemp != null)
		{
			comp.mTemp.Clear();
		}
		comp.enabled = true;
		return comp;
	}
}
