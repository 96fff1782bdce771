// Working replacement for NGUI's UIDragDropItem (Unity UI plug-in): an item that is dragged from its parent by the touch messages (OnPress, OnDragStart, OnDrag, OnDragEnd) and released on the hovered object, with overridable start, move, release and end steps.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drag messages move the item, or a copy, by each delta. Release turns its button or collider back
/// on, returns it to its starting parent and asks any grid or table above to reposition. Dragged
/// items stay in the shared draggedItems list until the end step.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold
	}

	public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

	public Restriction restriction = Restriction.None;

	public bool cloneOnDrag;

	public bool interactable = true;

	/// <summary>The item is dragged from the start, without waiting for a drag of the touch.</summary>
	public bool dragAutomatically;

	protected Transform mTrans;

	protected Transform mParent;

	protected Collider mCollider;

	protected UIButton mButton;

	protected UIGrid mGrid;

	protected UITable mTable;

	protected UIDragScrollView mDragScrollView;

	protected bool mPressed;

	protected bool isDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!interactable)
		{
			return;
		}
		mPressed = isPressed;
		if (!isPressed && isDragging)
		{
			StopDragging(UICamera.hoveredObject);
		}
	}

	/// <summary>
	/// Empty here, so PressAndHold never starts a drag, unlike NGUI, which starts one once the
	/// press is held long enough.
	/// </summary>
	protected virtual void Update()
	{
	}

	protected virtual void OnDragStart()
	{
		if (!interactable || !enabled || isDragging)
		{
			return;
		}
		if (restriction != Restriction.None && restriction != Restriction.PressAndHold && UICamera.currentTouch != null)
		{
			Vector2 delta = UICamera.currentTouch.totalDelta;
			if (restriction == Restriction.Horizontal && Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
			{
				return;
			}
			if (restriction == Restriction.Vertical && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				return;
			}
		}
		StartDragging();
	}

	/// <summary>Starts dragging this item, or a copy of it when cloneOnDrag is set.</summary>
	protected virtual void StartDragging()
	{
		if (!interactable || isDragging)
		{
			return;
		}
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			if (item != null)
			{
				item.cloneOnDrag = false;
				item.Start();
				item.isDragging = true;
				item.OnDragDropStart();
			}
			return;
		}
		if (mTrans == null)
		{
			Start();
		}
		isDragging = true;
		OnDragDropStart();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		isDragging |= dragAutomatically;
		if (!interactable || !isDragging || !enabled)
		{
			return;
		}
		OnDragDropMove(delta);
	}

	protected virtual void OnDragEnd()
	{
		if (!interactable || !enabled)
		{
			return;
		}
		StopDragging(UICamera.hoveredObject);
	}

	/// <summary>Ends the drag and releases the item on the given object (null for nothing).</summary>
	public void StopDragging(GameObject go)
	{
		if (isDragging)
		{
			isDragging = false;
			OnDragDropRelease(go);
		}
	}

	protected virtual void OnDragDropStart()
	{
		if (!draggedItems.Contains(this))
		{
			draggedItems.Add(this);
		}
		if (mTrans == null)
		{
			mTrans = transform;
		}
		if (mDragScrollView != null)
		{
			mDragScrollView.enabled = false;
		}
		if (mButton != null)
		{
			mButton.isEnabled = false;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null)
		{
			tp.enabled = false;
		}
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null)
		{
			sp.enabled = false;
		}
		if (mTable != null)
		{
			mTable.repositionNow = true;
		}
		if (mGrid != null)
		{
			mGrid.repositionNow = true;
		}
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		if (mTrans == null)
		{
			mTrans = transform;
		}
		mTrans.localPosition += (Vector3)delta;
	}

	/// <summary>Puts the item back under its parent and re-enables it; a clone is destroyed instead.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (cloneOnDrag)
		{
			NGUITools.Destroy(gameObject);
			return;
		}
		if (mButton != null)
		{
			mButton.isEnabled = true;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = true;
		}
		if (mTrans == null)
		{
			mTrans = transform;
		}
		// The surface is ignored here, unlike NGUI, which reparents the item under a
		// UIDragDropContainer found on the surface.
		if (mParent != null && mTrans.parent != mParent)
		{
			mTrans.parent = mParent;
		}
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (mDragScrollView != null)
		{
			mDragScrollView.enabled = true;
		}
		if (mTable != null)
		{
			mTable.repositionNow = true;
		}
		if (mGrid != null)
		{
			mGrid.repositionNow = true;
		}
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
		draggedItems.Remove(this);
	}
}
