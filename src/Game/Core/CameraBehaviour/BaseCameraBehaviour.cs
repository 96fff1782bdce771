using UnityEngine;

namespace Game.Core.CameraBehaviour
{
	/// <summary>
	/// A layer of the camera rig, on an object between the camera control and the camera. While
	/// active, an ADDITIVE layer moves its object by its target offset (scaled by offsetPercent and
	/// zoomPercent); a FIXED layer puts it at FixedTransform.
	/// </summary>
	public abstract class BaseCameraBehaviour : MonoBehaviour
	{
		public enum Type
		{
			ADDITIVE,
			FIXED
		}

		protected Type type = Type.ADDITIVE;
		protected float zoomPercent = 1f;
		protected float offsetPercent = 1f;

		/// <summary>Where a FIXED layer holds the camera; DefaultFixedTransform is where it rests.</summary>
		public Transform FixedTransform;
		public Transform DefaultFixedTransform;

		private Vector3 targetOffset;

		public bool Active { get; set; }

		protected virtual void Awake()
		{
		}

		protected void SetTarget(Vector3 offset)
		{
			targetOffset = offset;
		}

		protected virtual void LateUpdate()
		{
			if (!Active)
			{
				return;
			}
			if (type == Type.FIXED)
			{
				if (FixedTransform != null)
				{
					transform.position = FixedTransform.position;
					transform.rotation = FixedTransform.rotation;
				}
				return;
			}
			transform.localPosition = targetOffset * offsetPercent * zoomPercent;
		}
	}
}
