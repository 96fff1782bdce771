// Working replacement for NGUI's UIRoot (Unity UI plug-in): the root of a UI hierarchy, scaled so that its active height (the screen's height in UI units) fills the UI camera's two world units unless FreezeSize holds it, and the list of roots that broadcasts reach.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>How the root scales: with the screen's height, the one way here.</summary>
	public enum Scaling
	{
		Flexible
	}

	public static List<UIRoot> list = new List<UIRoot>();

	/// <summary>The bounds that UIRootMod keeps the active height within; none unless set.</summary>
	public int minimumHeight;

	public int maximumHeight = int.MaxValue;

	/// <summary>Whether UIRootMod shows the UI smaller on a portrait screen.</summary>
	public bool shrinkPortraitUI;

	bool mFrozen;

	public Scaling activeScaling
	{
		get { return Scaling.Flexible; }
	}

	/// <summary>The height of the screen in UI units: one unit a pixel.</summary>
	public virtual int activeHeight
	{
		get { return Mathf.RoundToInt(NGUITools.screenSize.y); }
	}

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return (float)activeHeight / Mathf.Max(1f, NGUITools.screenSize.y); }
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

	/// <summary>Scales the root so that the active height fills the UI camera's two world units
	/// (an orthographic size of 1); after a change the anchors below are updated.</summary>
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
