// Working replacement for NGUI's UIButtonColor (Unity UI plug-in): keeps the normal, hover, pressed and disabled colours and the button state, and colours the target widget at once (no colour tween).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	public GameObject tweenTarget;

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	public Color disabledColor = Color.grey;

	protected Color mStartingColor = Color.white;

	protected State mState = State.Normal;

	protected bool mInitDone;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null)
		{
			mStartingColor = widget.color;
		}
	}

	protected virtual void Start()
	{
		if (!mInitDone)
		{
			OnInit();
		}
		if (!isEnabled)
		{
			SetState(State.Disabled, true);
		}
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && tweenTarget != null)
		{
			SetState(State.Normal, true);
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			if (!mInitDone)
			{
				OnInit();
			}
			SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			if (!mInitDone)
			{
				OnInit();
			}
			SetState(isPressed ? State.Pressed : State.Normal, false);
		}
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone)
		{
			OnInit();
		}
		if (mState != state)
		{
			mState = state;
			UpdateColor(instant);
		}
	}

	/// <summary>Gives the target widget the colour of the current state.</summary>
	public void UpdateColor(bool instant)
	{
		if (tweenTarget == null)
		{
			return;
		}
		// Only a UIWidget target is coloured here; NGUI's class also colours a renderer's material
		// or a Light on the target.
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget == null)
		{
			return;
		}
		// The instant argument is never read: the colour is always set at once, where NGUI's class
		// tweens it unless instant is true.
		switch (mState)
		{
			case State.Hover:
				widget.color = hover;
				break;
			case State.Pressed:
				widget.color = pressed;
				break;
			case State.Disabled:
				widget.color = disabledColor;
				break;
			default:
				widget.color = mStartingColor;
				break;
		}
	}
}
