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
		/// <summary>Each line that the game logs, with its type; tests may listen.</summary>
		public static event Action<string, LogType> LogWritten;

		public static bool isDebugBuild
		{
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
			LogWritten?.Invoke(text, type);
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args));
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void Break()
		{
		}
	}
}
