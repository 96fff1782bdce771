using UnityEngine;

namespace Game.FX
{
	/// <summary>
	/// Shrinks its object to nothing over duration seconds, then destroys it.
	/// </summary>
	public class ShrinkAndDestroy : MonoBehaviour
	{
		public float duration = 0.5f;

		private Vector3 startScale;

		private float elapsed;

		void Start()
		{
			startScale = transform.localScale;
		}

		void Update()
		{
			elapsed += Time.deltaTime;
			transform.localScale = Vector3.Lerp(startScale, Vector3.zero, elapsed / duration);
			if (elapsed >= duration)
			{
				Destroy(gameObject);
			}
		}
	}
}
