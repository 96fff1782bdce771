using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Counts a label down from the number it shows to zero over duration seconds, once started
	/// (the rewards leaving a bundle).
	/// </summary>
	public class LabelCount : MonoBehaviour
	{
		public UILabel label;
		public float duration = 0.5f;

		private int startValue;
		private float elapsed;
		private bool counting;

		public void StartCount()
		{
			if (label == null || !int.TryParse(label.text, out startValue))
			{
				return;
			}
			elapsed = 0f;
			counting = true;
		}

		void Update()
		{
			if (!counting)
			{
				return;
			}
			elapsed += Time.unscaledDeltaTime;
			float ratio = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			label.text = Mathf.RoundToInt(startValue * (1f - ratio)).ToString();
			if (ratio >= 1f)
			{
				counting = false;
			}
		}
	}
}
