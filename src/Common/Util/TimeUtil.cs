using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The clock that the game's timers (such as the dungeon key refill) run on.
	/// </summary>
	public static class TimeUtil
	{
		/// <summary>Seconds of real time since the start, unaffected by pausing.</summary>
		public static float GetCurrentTime()
		{
			return Time.realtimeSinceStartup;
		}
	}
}
