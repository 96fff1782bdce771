// Working replacement for NGUI's UIToggle (Unity UI plug-in): a checkbox or tab whose value runs onChange with UIToggle.current set; turning one on turns off the others of its group.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();

	public static UIToggle current;

	public int group;

	public UIWidget activeSprite;

	public bool startsActive;

	public bool optionCanBeNone;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;

	bool mStarted;

	/// <summary>Before Start this is startsActive; setting it to false in a group is refused
	/// unless optionCanBeNone.</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value || optionCanBeNone)
			{
				Set(value);
			}
		}
	}

	public bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	/// <summary>The toggle of the group that is on, if any.</summary>
	public static UIToggle GetActiveToggle(int group)
	{
		for (int i = 0; i < list.size; i++)
		{
			UIToggle toggle = list[i];
			if (toggle != null && toggle.group == group && toggle.mIsActive)
			{
				return toggle;
			}
		}
		return null;
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>Applies startsActive, which runs onChange once.</summary>
	public void Start()
	{
		if (mStarted)
		{
			return;
		}
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected virtual void OnClick()
	{
		if (enabled && isColliderEnabled)
		{
			value = !value;
		}
	}

	public virtual void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null)
			{
				activeSprite.alpha = state ? 1f : 0f;
			}
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			for (int i = 0, imax = list.size; i < imax;)
			{
				UIToggle other = list[i];
				if (other != this && other != null && other.group == group)
				{
					other.Set(false);
				}
				if (list.size != imax)
				{
					imax = list.size;
					i = 0;
				}
				else
				{
					i++;
				}
			}
		}
		mIsActive = state;
		if (activeSprite != null)
		{
			activeSprite.alpha = state ? 1f : 0f;
		}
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
