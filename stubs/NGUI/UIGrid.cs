// Working replacement for NGUI's UIGrid (Unity UI plug-in): lays its children out in cells of cellWidth by cellHeight, in rows or columns of maxPerLine, around its pivot.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal
	}

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;

	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	public int maxPerLine;

	public float cellWidth = 200f;

	public float cellHeight = 200f;

	public bool animateSmoothly;

	public bool hideInactive;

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

	/// <summary>The children to lay out, in their order: all of them, or the active ones when hideInactive.</summary>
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

	protected virtual void Update()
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
		List<Transform> list = GetChildList();
		ResetPosition(list);
		if (onReposition != null)
		{
			onReposition();
		}
	}

	/// <summary>Puts each child in its cell: lines of maxPerLine cells (one line when 0), rows
	/// when Horizontal and columns when Vertical, the cells laid out rightwards and downwards and
	/// the whole moved so that its pivot point is at the grid's origin.</summary>
	protected virtual void ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int perLine = maxPerLine > 0 ? maxPerLine : Mathf.Max(1, list.Count);
		int lines = (list.Count + perLine - 1) / perLine;
		int along = Mathf.Min(list.Count, perLine);
		bool rows = arrangement == Arrangement.Horizontal;
		float width = ((rows ? along : lines) - 1) * cellWidth;
		float height = ((rows ? lines : along) - 1) * cellHeight;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		for (int i = 0; i < list.Count; i++)
		{
			int column = rows ? i % perLine : i / perLine;
			int row = rows ? i / perLine : i % perLine;
			Transform t = list[i];
			Vector3 pos = new Vector3(column * cellWidth - po.x * width, (1f - po.y) * height - row * cellHeight, t.localPosition.z);
			if (animateSmoothly)
			{
				SpringPosition.Begin(t.gameObject, pos, 15f);
			}
			else
			{
				t.localPosition = pos;
			}
		}
	}
}
