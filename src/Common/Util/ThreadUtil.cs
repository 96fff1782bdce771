using System;

namespace Common.Util
{
	public static class ThreadUtil
	{
		/// <summary>
		/// Runs the function and gives what a coroutine yields to wait one frame, so a coroutine
		/// that yields this spreads its calls over frames.
		/// </summary>
		public static object PlayFunc(Action func)
		{
			func();
			return null;
		}
	}
}
