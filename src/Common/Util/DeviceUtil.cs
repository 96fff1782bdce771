using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// What the UI needs to know of the device: its screen and the size class of the device.
	/// </summary>
	public static class DeviceUtil
	{
		/// <summary>
		/// The model and the screen, for the log and tracking.
		/// </summary>
		public static string GetDeviceTrackingInfo()
		{
			return string.Format("{0}, {1}x{2} at {3} dpi", SystemInfo.deviceModel, Screen.width, Screen.height, Screen.dpi);
		}

		/// <summary>
		/// The screen size in pixels, its DPI and the device type from the screen diagonal: 1 phone
		/// (below 5"), 2 large phone (below 6.5"), 3 small tablet (below 9"), 4 large tablet.
		/// </summary>
		public static void GetAndroidScreenInfo(out float width, out float height, out float dpi, out int deviceType)
		{
			width = Screen.width;
			height = Screen.height;
			dpi = Screen.dpi > 0f ? Screen.dpi : 160f;
			float inches = Mathf.Sqrt(width * width + height * height) / dpi;
			if (inches < 5f)
				deviceType = 1;
			else if (inches < 6.5f)
				deviceType = 2;
			else if (inches < 9f)
				deviceType = 3;
			else
				deviceType = 4;
		}
	}
}
