using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Whether an action is allowed on the device's platform: the state names the platforms that
	/// allow it.
	/// </summary>
	public static class StateChecker
	{
		public static bool Check(RuntimePlatform platform, string state)
		{
			return state.Contains(platform.ToString());
		}
	}
}
