// Working replacement for NGUI's UIPanel (Unity UI plug-in): keeps alpha, depth, sorting and render-queue settings and the clip region; lists the active panels; no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue
	{
		Automatic
	}

	public static List<UIPanel> list = new List<UIPanel>();

	public RenderQueue renderQueue = RenderQueue.Automatic;

	public int startingRenderQueue = 3000;

	public bool widgetsAreStatic;

	[SerializeField]
	float mAlpha = 1f;

	[SerializeField]
	int mDepth;

	[SerializeField]
	int mSortingOrder;

	// Centre x/y and size z/w of the clipped area in the panel's space; no size means no clipping.
	[SerializeField]
	Vector4 mClipRange = Vector4.zero;

	[SerializeField]
	Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				list.Sort(CompareFunc);
			}
		}
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public bool hasClipping
	{
		get { return mClipRange.z > 0f && mClipRange.w > 0f; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>The clipped area with its offset, or the visible area when the panel does not clip.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (hasClipping)
			{
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			}
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b)
		{
			return 0;
		}
		if (a == null)
		{
			return 1;
		}
		if (b == null)
		{
			return -1;
		}
		return a.mDepth.CompareTo(b.mDepth);
	}

	/// <summary>The size of the screen in this UI's units: one unit a pixel, as the root's active height is the screen's.</summary>
	public Vector2 GetViewSize()
	{
		return NGUITools.screenSize;
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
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

	/// <summary>How far content with the given local bounds must move to sit inside the clipped area.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float offsetX = cr.z * 0.5f;
		float offsetY = cr.w * 0.5f;
		Vector2 minRect = new Vector2(min.x, min.y);
		Vector2 maxRect = new Vector2(max.x, max.y);
		Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY);
		Vector2 maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
		return ConstrainRect(minRect, maxRect, minArea, maxArea);
	}

	static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;
		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}
		if (minRect.x < minArea.x)
		{
			offset.x += minArea.x - minRect.x;
		}
		if (maxRect.x > maxArea.x)
		{
			offset.x -= maxRect.x - maxArea.x;
		}
		if (minRect.y < minArea.y)
		{
			offset.y += minArea.y - minRect.y;
		}
		if (maxRect.y > maxArea.y)
		{
			offset.y -= maxRect.y - maxArea.y;
		}
		return offset;
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh()
	{
	}

	protected override void OnAnchor()
	{
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (!list.Contains(this))
		{
			list.Add(this);
			list.Sort(CompareFunc);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		list.Remove(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
