// Working replacement for NGUI's UICenterOnChild (Unity UI plug-in): moves its scroll view so the chosen or nearest child sits in the panel's centre, reports it through onCenter, and calls onFinished on the next frame (the move itself is instant).
using System.Collections.Generic;
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public delegate void OnFinished();

	public OnCenterCallback onCenter;

	public OnFinished onFinished;

	GameObject mCenteredObject;

	bool mFinishPending;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	UIScrollView scrollView
	{
		get { return NGUITools.FindInParents<UIScrollView>(transform); }
	}

	void Start()
	{
		Recenter();
	}

	void OnEnable()
	{
		UIScrollView sv = scrollView;
		if (sv != null)
		{
			sv.centerOnChild = this;
			Recenter();
		}
	}

	void OnDisable()
	{
		UIScrollView sv = scrollView;
		if (sv != null && sv.centerOnChild == this)
		{
			sv.centerOnChild = null;
		}
	}

	void Update()
	{
		if (mFinishPending)
		{
			mFinishPending = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/// <summary>Centres on the active child nearest to the panel's centre.</summary>
	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null || sv.panel == null)
		{
			return;
		}
		Transform trans = transform;
		if (trans.childCount == 0)
		{
			return;
		}
		Vector3 panelCenter = PanelCenter(sv.panel);
		float min = float.MaxValue;
		Transform closest = null;
		UIGrid grid = GetComponent<UIGrid>();
		List<Transform> children = new List<Transform>();
		if (grid != null)
		{
			children = grid.GetChildList();
		}
		else
		{
			for (int i = 0; i < trans.childCount; i++)
			{
				children.Add(trans.GetChild(i));
			}
		}
		foreach (Transform t in children)
		{
			if (!t.gameObject.activeInHierarchy)
			{
				continue;
			}
			// The nearest child is measured from the panel centre alone; NGUI also shifts this
			// picking point by the scroll view's current momentum, which this stub does not do.
			float sqrDist = Vector3.SqrMagnitude(t.position - panelCenter);
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}
		CenterOn(closest, panelCenter);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv != null && sv.panel != null)
		{
			CenterOn(target, PanelCenter(sv.panel));
		}
	}

	static Vector3 PanelCenter(UIPanel panel)
	{
		Vector3[] corners = panel.worldCorners;
		return (corners[2] + corners[0]) * 0.5f;
	}

	void CenterOn(Transform target, Vector3 panelCenter)
	{
		UIScrollView sv = scrollView;
		if (target != null && sv != null && sv.panel != null)
		{
			Transform panelTrans = sv.panel.transform;
			mCenteredObject = target.gameObject;
			Vector3 localOffset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
			if (!sv.canMoveHorizontally)
			{
				localOffset.x = 0f;
			}
			if (!sv.canMoveVertically)
			{
				localOffset.y = 0f;
			}
			localOffset.z = 0f;
			sv.MoveRelative(-localOffset);
			mFinishPending = true;
		}
		else
		{
			mCenteredObject = null;
		}
		if (onCenter != null)
		{
			onCenter(mCenteredObject);
		}
	}
}
