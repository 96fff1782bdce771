// Working replacement for NGUI's UIGrid (Unity UI plug-in): lays its children out in cells of cellWidth by cellHeight, in rows or columns of maxPerLine, around its pivot.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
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

	protected virtual void ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			Vector3 pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (animateSmoothly && Vector3.SqrMagnitude(t.localPosition - pos) >= 0.0001f)
			{
				SpringPosition.Begin(t.gameObject, pos, 15f);
			}
			else
			{
				t.localPosition = pos;
			}
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
		if (pivot == UIWidget.Pivot.TopLeft)
		{
			return;
		}
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx;
		float fy;
		if (arrangement == Arrangement.Horizontal)
		{
			fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
			fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		}
		else
		{
			fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
			fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
		}
		foreach (Transform t in list)
		{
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
