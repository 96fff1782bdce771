// Working replacement for NGUI's UITweener (Unity UI plug-in): the base of the tweens; advances its factor by Time (unscaled when ignoreTimeScale) after the delay, in Once/Loop/PingPong style with easing, and at the end of a Once tween disables itself and runs onFinished with UITweener.current set.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public static UITweener current;

	public Method method = Method.Linear;

	public Style style = Style.Once;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public bool ignoreTimeScale = true;

	public float delay;

	public float duration = 1f;

	public bool steeperCurves;

	public int tweenGroup;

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
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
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

	/// <summary>Applies the tween at the factor, through the easing method and the curve. The
	/// eases are powers of the factor (cubes with steeperCurves); a bounce falls to the end and
	/// bounces off it lower each time.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		float power = steeperCurves ? 3f : 2f;
		switch (method)
		{
			case Method.EaseIn:
				val = Mathf.Pow(val, power);
				break;
			case Method.EaseOut:
				val = 1f - Mathf.Pow(1f - val, power);
				break;
			case Method.EaseInOut:
				val = val < 0.5f ? Mathf.Pow(2f * val, power) / 2f : 1f - Mathf.Pow(2f - 2f * val, power) / 2f;
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	/// <summary>From 0 to 1 in three bounces off 1 that shrink with the time left.</summary>
	static float Bounce(float val)
	{
		return 1f - Mathf.Abs(Mathf.Cos(val * 2.5f * Mathf.PI)) * (1f - val);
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
		if (comp != null && comp.tweenGroup != 0)
		{
			comp = null;
			foreach (T t in go.GetComponents<T>())
			{
				if (t != null && t.tweenGroup == 0)
				{
					comp = t;
					break;
				}
			}
		}
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.delay = delay;
		comp.mDirection = 1f;
		comp.style = Style.Once;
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
