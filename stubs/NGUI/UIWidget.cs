// Working replacement for NGUI's UIWidget (Unity UI plug-in): keeps colour, alpha, pivot, size and depth, computes corners and bounds, follows anchors; no drawing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public delegate void OnDimensionsChanged();

	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	[SerializeField]
	protected Color mColor = Color.white;

	[SerializeField]
	protected Pivot mPivot = Pivot.Center;

	[SerializeField]
	protected int mWidth = 100;

	[SerializeField]
	protected int mHeight = 100;

	[SerializeField]
	protected int mDepth;

	public OnDimensionsChanged onChange;

	public OnPostFillCallback onPostFill;

	public bool autoResizeBoxCollider;

	/// <summary>
	/// Every change sets this flag, but nothing here reads or clears it because no geometry is
	/// rebuilt; in NGUI the flag makes the widget refill its geometry on the next update.
	/// </summary>
	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				mChanged = true;
			}
		}
	}

	/// <summary>Changing the pivot keeps the widget where it is on screen.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value)
			{
				return;
			}
			Vector3 before = worldCorners[0];
			mPivot = value;
			mChanged = true;
			Vector3 after = worldCorners[0];
			Transform t = transform;
			Vector3 pos = t.position;
			float z = t.localPosition.z;
			pos.x += before.x - after.x;
			pos.y += before.y - after.y;
			t.position = pos;
			pos = t.localPosition;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			pos.z = z;
			t.localPosition = pos;
		}
	}

	public virtual int minWidth
	{
		get { return 2; }
	}

	public virtual int minHeight
	{
		get { return 2; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			if (value < minWidth)
			{
				value = minWidth;
			}
			if (mWidth == value)
			{
				return;
			}
			if (leftAnchor.target != null && rightAnchor.target != null)
			{
				// The anchors are moved so the next anchor update keeps the new width.
				int diff = value - mWidth;
				Vector2 po = pivotOffset;
				int left = Mathf.RoundToInt(diff * po.x);
				leftAnchor.absolute -= left;
				rightAnchor.absolute += diff - left;
			}
			SetDimensions(value, mHeight);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (value < minHeight)
			{
				value = minHeight;
			}
			if (mHeight == value)
			{
				return;
			}
			if (bottomAnchor.target != null && topAnchor.target != null)
			{
				int diff = value - mHeight;
				Vector2 po = pivotOffset;
				int bottom = Mathf.RoundToInt(diff * po.y);
				bottomAnchor.absolute -= bottom;
				topAnchor.absolute += diff - bottom;
			}
			SetDimensions(mWidth, value);
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				mChanged = true;
			}
		}
	}

	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	/// <summary>Width and height.</summary>
	public virtual Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// <summary>The rectangle in local space: left, bottom, right, top.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	/// <summary>Bottom-left, top-left, top-right and bottom-right corners in local space.</summary>
	public override Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f)
			};
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; i++)
			{
				corners[i] = t.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	public void SetDimensions(int w, int h)
	{
		if (mWidth == w && mHeight == h)
		{
			return;
		}
		mWidth = w;
		mHeight = h;
		mChanged = true;
		if (autoResizeBoxCollider)
		{
			ResizeCollider();
		}
		if (onChange != null)
		{
			onChange();
		}
	}

	public Bounds CalculateBounds()
	{
		return CalculateBounds(null);
	}

	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] corners = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null)
		{
			for (int i = 0; i < 4; i++)
			{
				corners[i] = relativeParent.InverseTransformPoint(corners[i]);
			}
		}
		Bounds b = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < 4; i++)
		{
			b.Encapsulate(corners[i]);
		}
		return b;
	}

	/// <summary>Fits a box collider on the same object to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}
		Vector4 d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}

	public void MarkAsChanged()
	{
		mChanged = true;
	}

	public void SetDirty()
	{
		mChanged = true;
	}

	/// <summary>Rounds the position to whole pixels; the size stays.</summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		t.localPosition = pos;
	}

	/// <summary>Nothing is drawn here, so there is no draw call to leave.</summary>
	public void RemoveFromPanel()
	{
		mChanged = true;
	}

	protected override void OnAnchor()
	{
		Transform trans = transform;
		Transform parentTrans = trans.parent;
		Vector3 pos = trans.localPosition;
		Vector2 pvt = pivotOffset;
		float lt, rt, bt, tt;
		if (leftAnchor.target == bottomAnchor.target && leftAnchor.target == rightAnchor.target && leftAnchor.target == topAnchor.target)
		{
			Vector3[] sides = leftAnchor.GetSides(parentTrans);
			if (sides != null)
			{
				lt = Mathf.Lerp(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
				rt = Mathf.Lerp(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
				bt = Mathf.Lerp(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
				tt = Mathf.Lerp(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;
			}
			else
			{
				Vector3 lp = LocalPos(leftAnchor, parentTrans);
				lt = lp.x + leftAnchor.absolute;
				bt = lp.y + bottomAnchor.absolute;
				rt = lp.x + rightAnchor.absolute;
				tt = lp.y + topAnchor.absolute;
			}
		}
		else
		{
			lt = leftAnchor.target != null ? Horizontal(leftAnchor, parentTrans) : pos.x - pvt.x * mWidth;
			rt = rightAnchor.target != null ? Horizontal(rightAnchor, parentTrans) : pos.x - pvt.x * mWidth + mWidth;
			bt = bottomAnchor.target != null ? Vertical(bottomAnchor, parentTrans) : pos.y - pvt.y * mHeight;
			tt = topAnchor.target != null ? Vertical(topAnchor, parentTrans) : pos.y - pvt.y * mHeight + mHeight;
		}
		Vector3 newPos = new Vector3(Mathf.Round(Mathf.Lerp(lt, rt, pvt.x)), Mathf.Round(Mathf.Lerp(bt, tt, pvt.y)), pos.z);
		int w = Mathf.Max(minWidth, Mathf.FloorToInt(rt - lt + 0.5f));
		int h = Mathf.Max(minHeight, Mathf.FloorToInt(tt - bt + 0.5f));
		if (Vector3.SqrMagnitude(pos - newPos) > 0.001f)
		{
			trans.localPosition = newPos;
			mChanged = true;
		}
		SetDimensions(w, h);
	}

	static Vector3 LocalPos(AnchorPoint anchor, Transform parentTrans)
	{
		Vector3 world = anchor.target.position;
		return parentTrans != null ? parentTrans.InverseTransformPoint(world) : world;
	}

	static float Horizontal(AnchorPoint anchor, Transform parentTrans)
	{
		Vector3[] sides = anchor.GetSides(parentTrans);
		if (sides != null)
		{
			return Mathf.Lerp(sides[0].x, sides[2].x, anchor.relative) + anchor.absolute;
		}
		return LocalPos(anchor, parentTrans).x + anchor.absolute;
	}

	static float Vertical(AnchorPoint anchor, Transform parentTrans)
	{
		Vector3[] sides = anchor.GetSides(parentTrans);
		if (sides != null)
		{
			return Mathf.Lerp(sides[3].y, sides[1].y, anchor.relative) + anchor.absolute;
		}
		return LocalPos(anchor, parentTrans).y + anchor.absolute;
	}
}
