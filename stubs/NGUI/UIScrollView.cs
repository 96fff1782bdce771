// Working replacement for NGUI's UIScrollView (Unity UI plug-in): moves its panel's content by drag amounts or offsets, keeps it within the clipped area and reports drag start/end; no momentum, a drag moves at once.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;

	public bool restrictWithinPanel = true;

	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public UICenterOnChild centerOnChild;

	public OnDragNotification onDragStarted;

	public OnDragNotification onDragFinished;

	public OnDragNotification onStoppedMoving;

	protected bool mPressed;

	protected bool mDragStarted;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>The bounds of the content in the scroll view's space.</summary>
	public virtual Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>Puts the content back at its start, as given by contentPivot.</summary>
	public void ResetPosition()
	{
		if (!NGUITools.GetActive(gameObject))
		{
			return;
		}
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>Scrolls to a relative position: 0 is the left or top end of the content, 1 the other end.</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
		{
			return;
		}
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally)
			{
				pos.x += clip.x - ox;
			}
			if (canMoveVertically)
			{
				pos.y += clip.y - oy;
			}
			transform.localPosition = pos;
		}
		if (canMoveHorizontally)
		{
			clip.x = ox;
		}
		if (canMoveVertically)
		{
			clip.y = oy;
		}
		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	/// <summary>Moves the content by the offset, keeping the clipped area on screen where it was.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	/// <summary>Moves the content back inside the clipped area; true when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null)
		{
			return false;
		}
		Bounds b = bounds;
		Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal || !canMoveHorizontally)
		{
			constraint.x = 0f;
		}
		if (!vertical || !canMoveVertically)
		{
			constraint.y = 0f;
		}
		if (constraint.sqrMagnitude > 0.1f)
		{
			MoveRelative(constraint);
			return true;
		}
		return false;
	}

	/// <summary>A press on the content: on release a started drag ends, the content is centred or
	/// restricted, and the view stops at once.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			return;
		}
		bool dragged = mDragStarted;
		mPressed = false;
		mDragStarted = false;
		if (!dragged)
		{
			return;
		}
		if (centerOnChild != null && centerOnChild.enabled)
		{
			centerOnChild.Recenter();
		}
		else if (restrictWithinPanel)
		{
			RestrictWithinBounds(true);
		}
		if (onDragFinished != null)
		{
			onDragFinished();
		}
		if (onStoppedMoving != null)
		{
			onStoppedMoving();
		}
	}

	/// <summary>Moves the content by the current touch's delta along the allowed directions.</summary>
	public void Drag()
	{
		if (!mPressed || !enabled || UICamera.currentTouch == null)
		{
			return;
		}
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null)
			{
				onDragStarted();
			}
		}
		Vector2 delta = UICamera.currentTouch.delta;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
		{
			offset.x = delta.x;
		}
		if (canMoveVertically)
		{
			offset.y = delta.y;
		}
		MoveRelative(offset);
	}
}
