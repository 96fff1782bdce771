/*
 * Move whose target is its own position, so the character stays in place while only its model
 * rises and falls.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class Knockup : Move
	{
		#region animation
		private GameObject model;
		private float height = 1.0f;

		public void SetHeight(float height)
		{
			this.height = height;
			SetTarget(transform.position);
		}
		protected override void OnStart ()
		{
			model = charController.GetModel();
		}

		protected override void OnUpdate (float lerp)
		{
			// At lerp 0.5 the model is at its full height, and at 0 and 1 it is on the ground.
			model.transform.localPosition = Mathf.Sin(lerp*Mathf.PI) * Vector3.up * height;
		}
		protected override void OnTargetReached()
		{
			base.OnTargetReached();
			model.transform.localPosition = Vector3.zero;
		}
		#endregion

	}
}
