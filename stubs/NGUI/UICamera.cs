// Working replacement for NGUI's UICamera (Unity UI plug-in): holds the current touch, the selected and hovered objects and the global input events; there is no real input, callers set the state and send the messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One touch or mouse button.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;

		public Vector2 delta;

		public Vector2 totalDelta;

		public GameObject dragged;
	}

	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static List<UICamera> list = new List<UICamera>();

	public static int currentTouchID = -1;

	public static MouseOrTouch currentTouch = new MouseOrTouch();

	public static Vector2 lastTouchPosition = Vector2.zero;

	public static RaycastHit lastHit;

	public static GameObject fallThrough;

	public static GameObject genericEventHandler;

	public static VoidDelegate onClick;

	public static BoolDelegate onHover;

	public static BoolDelegate onPress;

	public static BoolDelegate onSelect;

	public static VectorDelegate onDrag;

	public static VoidDelegate onDragEnd;

	public LayerMask eventReceiverMask = -1;

	static GameObject mHover;

	static GameObject mSelected;

	static int mNotifying;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>The first active UI camera.</summary>
	public static UICamera eventHandler
	{
		get
		{
			foreach (UICamera cam in list)
			{
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
				{
					return cam;
				}
			}
			return null;
		}
	}

	public static Camera mainCamera
	{
		get
		{
			UICamera handler = eventHandler;
			return handler != null ? handler.cachedCamera : null;
		}
	}

	/// <summary>A ray from the current touch position straight into the screen.</summary>
	public static Ray currentRay
	{
		get
		{
			Vector2 pos = currentTouch != null ? currentTouch.pos : lastTouchPosition;
			return new Ray(new Vector3(pos.x, pos.y, 0f), Vector3.forward);
		}
	}

	public static GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value)
			{
				return;
			}
			if (mHover != null)
			{
				if (onHover != null)
				{
					onHover(mHover, false);
				}
				Notify(mHover, "OnHover", false);
			}
			mHover = value;
			if (mHover != null)
			{
				if (onHover != null)
				{
					onHover(mHover, true);
				}
				Notify(mHover, "OnHover", true);
			}
		}
	}

	/// <summary>Changing the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
			{
				return;
			}
			if (mSelected != null)
			{
				if (onSelect != null)
				{
					onSelect(mSelected, false);
				}
				Notify(mSelected, "OnSelect", false);
			}
			mSelected = value;
			if (mSelected != null)
			{
				if (onSelect != null)
				{
					onSelect(mSelected, true);
				}
				Notify(mSelected, "OnSelect", true);
			}
		}
	}

	/// <summary>Sends the message to an active object, and to the generic event handler.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying > 10 || !NGUITools.GetActive(go))
		{
			return;
		}
		mNotifying++;
		try
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			if (genericEventHandler != null && genericEventHandler != go)
			{
				genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
		}
		finally
		{
			mNotifying--;
		}
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
