// Working replacement for the UIFollowTarget of NGUI's HUDText add-on (Unity UI plug-in): keeps a UI object over a world object through the game and UI cameras (without them the target's world x, y become the local position), and hides the children while the target is not visible.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	public Camera gameCamera;

	public Camera uiCamera;

	public bool disableIfInvisible = true;

	public bool destroyWithTarget = true;

	int mIsVisible = -1;

	public bool IsVisible
	{
		get { return mIsVisible == 1; }
	}

	protected virtual void Start()
	{
		if (target != null)
		{
			Init();
			Update();
		}
		else if (destroyWithTarget)
		{
			Destroy(gameObject);
		}
		else
		{
			enabled = false;
		}
	}

	/// <summary>Starts over as if the target had just been set.</summary>
	public void Init()
	{
		mIsVisible = -1;
	}

	public virtual void Update()
	{
		if (target == null)
		{
			if (destroyWithTarget)
			{
				Destroy(gameObject);
			}
			return;
		}
		Follow();
	}

	public virtual void LateUpdate()
	{
		if (target != null)
		{
			Follow();
		}
	}

	/// <summary>With both cameras set, NGUI's mapping: the target's viewport point on the game
	/// camera, seen through the UI camera; without them the target's world x and y.</summary>
	void Follow()
	{
		bool visible = target.gameObject.activeInHierarchy;
		Vector3 pos;
		if (gameCamera != null && uiCamera != null)
		{
			pos = gameCamera.WorldToViewportPoint(target.position);
			visible = visible && (gameCamera.orthographic || pos.z > 0f) && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;
			if (visible)
			{
				pos = uiCamera.ViewportToWorldPoint(pos);
				Transform parentTrans = transform.parent;
				if (parentTrans != null)
				{
					pos = parentTrans.InverseTransformPoint(pos);
				}
				transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), 0f);
			}
		}
		else if (visible)
		{
			pos = target.position;
			transform.localPosition = new Vector3(pos.x, pos.y, 0f);
		}
		int state = visible ? 1 : 0;
		if (mIsVisible != state)
		{
			mIsVisible = state;
			if (disableIfInvisible)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					NGUITools.SetActive(transform.GetChild(i).gameObject, visible);
				}
			}
		}
	}
}
