// Working replacement for NGUI's UIRect (Unity UI plug-in): the base of widgets and panels, with alpha and the four edge anchors that follow their targets.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;

		public float relative;

		public int absolute;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		/// <summary>The rectangle of the target, when it has one.</summary>
		public UIRect rect
		{
			get { return target != null ? target.GetComponent<UIRect>() : null; }
		}

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}

		/// <summary>Anchors to the target at the relative point with the given offset.</summary>
		public void SetToNearest(Transform target, float relative, float absolute)
		{
			Set(target, relative, absolute);
		}

		/// <summary>The middle of the target's left, top, right and bottom edges in the given space, or
		/// null when the target is a plain transform.</summary>
		public Vector3[] GetSides(Transform relativeTo)
		{
			UIRect r = rect;
			return r != null ? r.GetSides(relativeTo) : null;
		}
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart
	}

	public AnchorPoint leftAnchor = new AnchorPoint();

	public AnchorPoint rightAnchor = new AnchorPoint(1f);

	public AnchorPoint bottomAnchor = new AnchorPoint();

	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	protected bool mUpdateAnchors = true;

	protected int mUpdateFrame = -1;

	protected bool mStarted;

	public abstract float alpha { get; set; }

	public abstract Vector3[] localCorners { get; }

	public abstract Vector3[] worldCorners { get; }

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || topAnchor.target != null || bottomAnchor.target != null; }
	}

	/// <summary>The middle of each edge (left, top, right, bottom), in the space of relativeTo when given.</summary>
	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = new Vector3[4];
		sides[0] = Vector3.Lerp(c[0], c[1], 0.5f);
		sides[1] = Vector3.Lerp(c[1], c[2], 0.5f);
		sides[2] = Vector3.Lerp(c[2], c[3], 0.5f);
		sides[3] = Vector3.Lerp(c[3], c[0], 0.5f);
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; i++)
			{
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
			}
		}
		return sides;
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		ResetAnchors();
		UpdateAnchors();
	}

	public void ResetAnchors()
	{
		mUpdateAnchors = true;
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Moves and sizes the rectangle to its anchors now.</summary>
	public void UpdateAnchors()
	{
		if (isAnchored && updateAnchors != AnchorUpdate.OnStart)
		{
			OnAnchor();
		}
	}

	protected abstract void OnAnchor();

	protected virtual void OnEnable()
	{
		mUpdateFrame = -1;
		if (updateAnchors == AnchorUpdate.OnEnable)
		{
			mUpdateAnchors = true;
		}
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Start()
	{
		mStarted = true;
		mUpdateAnchors = true;
	}

	protected virtual void Update()
	{
		int frame = Time.frameCount;
		if (mUpdateFrame == frame)
		{
			return;
		}
		mUpdateFrame = frame;
		if (updateAnchors == AnchorUpdate.OnUpdate || mUpdateAnchors)
		{
			mUpdateAnchors = false;
			if (isAnchored)
			{
				// What this rectangle hangs on is placed first.
				UpdateTarget(leftAnchor);
				UpdateTarget(rightAnchor);
				UpdateTarget(bottomAnchor);
				UpdateTarget(topAnchor);
				OnAnchor();
			}
		}
	}

	static void UpdateTarget(AnchorPoint anchor)
	{
		UIRect r = anchor.rect;
		if (r != null && r.mUpdateFrame != Time.frameCount && r.isActiveAndEnabled)
		{
			r.Update();
		}
	}
}
