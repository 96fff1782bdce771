using System;
using UnityEngine;

namespace UIManagement
{
	/// <summary>
	/// The overlay shown over the whole UI while the server is in maintenance. It counts down the
	/// time the maintenance is announced to last.
	/// </summary>
	public class MaintenanceOverlay : MonoBehaviour
	{
		public UILabel timeLabel;

		private float remaining;

		/// <summary>
		/// Starts the countdown from the given number of seconds.
		/// </summary>
		public void SetTime(int time)
		{
			remaining = Mathf.Max(0, time);
			UpdateLabel();
		}

		/// <summary>
		/// Stops the countdown.
		/// </summary>
		public void Hide()
		{
			remaining = 0f;
			UpdateLabel();
		}

		private void Update()
		{
			if (remaining <= 0f)
				return;
			remaining = Mathf.Max(0f, remaining - Time.unscaledDeltaTime);
			UpdateLabel();
		}

		private void UpdateLabel()
		{
			if (timeLabel != null)
				timeLabel.text = TimeSpan.FromSeconds(Mathf.CeilToInt(remaining)).ToString();
		}
	}
}
