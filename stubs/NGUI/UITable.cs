// Working replacement for NGUI's UITable (Unity UI plug-in): lays its children out in columns, each cell sized by the bounds of the child's widgets, with padding, direction and alignment.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up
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

	/// <summary>Each column is as wide as its widest cell and each row as tall as its tallest.</summary>
	protected virtual void RepositionVariableSize(List<Transform> children)
	{
		float xOffset = 0f;
		float yOffset = 0f;
		int cols = columns > 0 ? children.Count / columns + 1 : 1;
		int rows = columns > 0 ? columns : children.Count;
		Bounds[,] bounds = new Bounds[cols, rows];
		Bounds[] boundsRows = new Bounds[rows];
		Bounds[] boundsCols = new Bounds[cols];
		int x = 0;
		int y = 0;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[y, x] = b;
			boundsRows[x].Encapsulate(b);
			boundsCols[y].Encapsulate(b);
			if (++x >= columns && columns > 0)
			{
				x = 0;
				y++;
			}
		}
		x = 0;
		y = 0;
		Vector2 po = NGUIMath.GetPivotOffset(cellAlignment);
		foreach (Transform t in children)
		{
			Bounds b = bounds[y, x];
			Bounds br = boundsRows[x];
			Bounds bc = boundsCols[y];
			Vector3 pos = t.localPosition;
			pos.x = xOffset + b.extents.x - b.center.x;
			pos.x -= Mathf.Lerp(0f, b.max.x - b.min.x - br.max.x + br.min.x, po.x) - padding.x;
			if (direction == Direction.Down)
			{
				pos.y = -yOffset - b.extents.y - b.center.y;
				pos.y += Mathf.Lerp(b.max.y - b.min.y - bc.max.y + bc.min.y, 0f, po.y) - padding.y;
			}
			else
			{
				pos.y = yOffset + b.extents.y - b.center.y;
				pos.y -= Mathf.Lerp(0f, b.max.y - b.min.y - bc.max.y + bc.min.y, po.y) - padding.y;
			}
			xOffset += br.size.x + padding.x * 2f;
			t.localPosition = pos;
			if (++x >= columns && columns > 0)
			{
				x = 0;
				y++;
				xOffset = 0f;
				yOffset += bc.size.y + padding.y * 2f;
			}
		}
		if (pivot == UIWidget.Pivot.TopLeft)
		{
			return;
		}
		po = NGUIMath.GetPivotOffset(pivot);
		Bounds all = NGUIMath.CalculateRelativeWidgetBounds(transform);
		float fx = Mathf.Lerp(0f, all.size.x, po.x);
		float fy = Mathf.Lerp(-all.size.y, 0f, po.y);
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			SpringPosition sp = t.GetComponent<SpringPosition>();
			if (sp != null && sp.enabled)
			{
				sp.target.x -= fx;
				sp.target.y -= fy;
			}
			else
			{
				Vector3 pos = t.localPosition;
				pos.x -= fx;
				pos.y -= fy;
				t.localPosition = pos;
			}
		}
	}
}
