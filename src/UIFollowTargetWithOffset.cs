using UnityEngine;

/// <summary>
/// A UI object over its world target, moved by an offset (a speech bubble above a head).
/// </summary>
public class UIFollowTargetWithOffset : UIFollowTarget
{
	public Vector2 offset;

	public override void Update()
	{
		base.Update();
		Offset();
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
		Offset();
	}

	void Offset()
	{
		if (target != null)
		{
			transform.localPosition += new Vector3(offset.x, offset.y, 0f);
		}
	}
}
