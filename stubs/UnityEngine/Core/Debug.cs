// Stand-in for UnityEngine.Debug (Unity engine): the log goes to the console.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always true in this stub, while Unity gives false in a player build that is not a
			// development build.
			get { return true; }
		}

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Error || type == LogType.Exception)
			{
				Console.Error.WriteLine(text);
			}
			else
			{
				Console.WriteLine((type == LogType.Warning ? "Warning: " : "") + text);
			}
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}
	}
}
