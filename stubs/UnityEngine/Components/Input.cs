// Stand-in for Unity's input (Unity engine): there is no input device, so no key, button or touch is ever down and every axis reads 0.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Alpha0 = 48,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
