using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// A world-map icon over its target that shows only while the camera (toTransform) is within
	/// showDistance of the target.
	/// </summary>
	public class UIFollowTargetUntilDistance : UIFollowTarget
	{
		public Transform toTransform;

		public float showDistance = float.MaxValue;

		public override void LateUpdate()
		{
			base.LateUpdate();
			if (target != null && toTransform != null)
			{
				bool near = Vector3.Distance(toTransform.position, target.position) <= showDistance;
				for (int i = 0; i < transform.childCount; i++)
				{
					NGUITools.SetActive(transform.GetChild(i).gameObject, near && IsVisible);
				}
			}
		}
	}
}
