using UnityEngine;

namespace Game.Core.CameraBehaviour
{
	/// <summary>
	/// The camera rig's cutscene layer: while it has a FixedTransform the camera is held there,
	/// else it follows the Target (the hero when there is none). A change is handed to the camera
	/// control once, so others may steer it in between.
	/// </summary>
	public class CutSceneCameraBehaviour : BaseCameraBehaviour
	{
		public Transform Target { get; set; }

		private Transform handedTarget;
		private Transform handedFixedTransform;

		protected override void Awake()
		{
			type = Type.FIXED;
			Active = true;
		}

		protected override void LateUpdate()
		{
			CameraControl control = GetComponentInParent<CameraControl>();
			if (FixedTransform != handedFixedTransform)
			{
				control.alternateFixedTransform = handedFixedTransform = FixedTransform;
			}
			if (Target != handedTarget)
			{
				control.alternateTarget = handedTarget = Target;
			}
		}
	}
}
