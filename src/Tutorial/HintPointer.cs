using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The tutorial's pointing hand: it stays on its target while one is set.
	/// </summary>
	public class HintPointer : MonoBehaviour
	{
		private Transform target;

		public void SetTarget(Transform p_target)
		{
			target = p_target;
			LateUpdate();
		}

		void LateUpdate()
		{
			if (target != null)
			{
				transform.position = target.position;
			}
		}
	}
}
