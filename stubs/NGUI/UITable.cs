// Working replacement for NGUI's UITable (Unity UI plug-in): lays its children out in columns, each cell sized by the bounds of the child's widgets, with padding, direction and alignment.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down
	}

	public delegate void OnReposition();

	public int columns;

	public Direction direction = Direction.Down;

	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;

	public bool hideInactive = true;

	public Vector2 padding = Vector2.zero;

	public OnReposition onReposition;

	protected bool mReposition;

	/// <summary>Asks for a reposition at the end of the frame.</summary>
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	/// <summary>The children to lay out, in order: the active ones, or all when hideInactive is off.</summary>
	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy)
			{
				list.Add(t);
			}
		}
		return list;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void LateUpdate()
	{
		if (mReposition)
		{
			Reposition();
		}
		enabled = false;
	}

	/// <summary>Places the children now and calls onReposition.</summary>
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> children = GetChildList();
		if (children.Count > 0)
		{
			RepositionVariableSize(children);
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}

	/// <summary>Lays the children out in rows of columns cells (one row when 0), downwards or
	/// upwards: each column as wide as its widest cell and each row as tall as its tallest, with
	/// padding around every cell, and the whole moved so that its pivot point is at the table's
	/// origin.</summary>
	protected virtual void RepositionVariableSize(List<Transform> children)
	{
		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] cells = new Bounds[children.Count];
		float[] widths = new float[cols];
		float[] heights = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i], !hideInactive);
			b.min = Vector3.Scale(b.min, children[i].localScale);
			b.max = Vector3.Scale(b.max, children[i].localScale);
			cells[i] = b;
			widths[i % cols] = Mathf.Max(widths[i % cols], b.size.x + padding.x * 2f);
			heights[i / cols] = Mathf.Max(heights[i / cols], b.size.y + padding.y * 2f);
		}
		float width = 0f;
		float height = 0f;
		System.Array.ForEach(widths, w => width += w);
		System.Array.ForEach(heights, h => height += h);
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float done = 0f;
		for (int row = 0; row < rows; row++)
		{
			float left = -po.x * width;
			for (int col = 0; col < cols && row * cols + col < children.Count; col++)
			{
				Transform t = children[row * cols + col];
				Bounds b = cells[row * cols + col];
				// Down: the cell's top edge below the rows before it; Up: its bottom edge above them.
				float y = direction == Direction.Down ? (1f - po.y) * height - done - padding.y - b.max.y : done + padding.y - po.y * height - b.min.y;
				t.localPosition = new Vector3(left + padding.x - b.min.x, y, t.localPosition.z);
				left += widths[col];
			}
			done += heights[row];
		}
	}
}
