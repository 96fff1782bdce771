using UnityEngine;

namespace Game.Core
{
	/// <summary>
	/// A skill's camera effect object: it lasts duration seconds (its skill's time) and then goes.
	/// </summary>
	public class SkillCameraAnimator : MonoBehaviour
	{
		public float duration;

		private float elapsed;

		private void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed >= duration)
			{
				Destroy(gameObject);
			}
		}
	}
}
