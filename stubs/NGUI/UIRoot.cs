// Working replacement for NGUI's UIRoot (Unity UI plug-in): the scaling settings and active height of a UI hierarchy, its scale from the screen size, and the list of roots.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles
	}

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;

	public int manualWidth = 1280;

	public int manualHeight = 720;

	public int minimumHeight = 320;

	public int maximumHeight = 1536;

	public bool fitWidth;

	public bool fitHeight = true;

	public bool shrinkPortraitUI;

	bool mFrozen;

	public Scaling activeScaling
	{
		get
		{
			if (scalingStyle == Scaling.ConstrainedOnMobiles)
			{
				return Application.isMobilePlatform ? Scaling.Constrained : Scaling.Flexible;
			}
			return scalingStyle;
		}
	}

	/// <summary>The height of the screen in UI units.</summary>
	public virtual int activeHeight
	{
		get
		{
			Vector2 screen = NGUITools.screenSize;
			float aspect = screen.y > 0f ? screen.x / screen.y : 1f;
			if (activeScaling == Scaling.Flexible)
			{
				if (screen.y < minimumHeight)
				{
					screen.y = minimumHeight;
					screen.x = screen.y * aspect;
				}
				else if (screen.y > maximumHeight)
				{
					screen.y = maximumHeight;
					screen.x = screen.y * aspect;
				}
				return Mathf.RoundToInt(shrinkPortraitUI && screen.y > screen.x ? screen.y / aspect : screen.y);
			}
			float initialAspect = (float)manualWidth / manualHeight;
			if (fitWidth && fitHeight)
			{
				return initialAspect > aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
			}
			if (fitWidth)
			{
				return Mathf.RoundToInt(manualWidth / aspect);
			}
			if (fitHeight)
			{
				return manualHeight;
			}
			return initialAspect < aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
		}
	}

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get
		{
			int height = Mathf.Max(2, Mathf.RoundToInt(NGUITools.screenSize.y));
			return GetPixelSizeAdjustment(height);
		}
	}

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (activeScaling == Scaling.Constrained)
		{
			return (float)activeHeight / height;
		}
		if (height < minimumHeight)
		{
			return (float)minimumHeight / height;
		}
		if (height > maximumHeight)
		{
			return (float)maximumHeight / height;
		}
		return 1f;
	}

	/// <summary>While frozen the root keeps its current scale whatever the screen does.</summary>
	public void FreezeSize(bool freeze)
	{
		mFrozen = freeze;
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

	protected virtual void Start()
	{
		UpdateScale(false);
	}

	protected virtual void Update()
	{
		UpdateScale(true);
	}

	/// <summary>Scales the root so that the active height fills two world units, as NGUI's camera
	/// expects; after a change the anchors below are updated.</summary>
	public void UpdateScale(bool updateAnchors = true)
	{
		if (mFrozen)
		{
			return;
		}
		int height = activeHeight;
		if (height > 0)
		{
			float size = 2f / height;
			Vector3 ls = transform.localScale;
			if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
			{
				transform.localScale = new Vector3(size, size, size);
				if (updateAnchors)
				{
					BroadcastMessage("UpdateAnchors", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>Sends the message to every object under every root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
			{
				root.BroadcastMessage(funcName, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
