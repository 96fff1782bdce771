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
		Scale();
	}

	protected virtual void Update()
	{
		Scale();
	}

	/// <summary>Unless frozen, scales the root so that the active height fills the UI camera's two
	/// world units (an orthographic size of 1).</summary>
	void Scale()
	{
		if (!mFrozen)
		{
			transform.localScale = Vector3.one * (2f / Mathf.Max(1, activeHeight));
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
