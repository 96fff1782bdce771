/*
 * Routes log, warning and error messages through a replaceable strategy, after checking the
 * message's category against a static list of enabled categories. Every public Logger method
 * carries Conditional("LOGGING"), so without that compilation symbol the calls and their argument
 * evaluation are removed at each call site. The default strategy prefixes each message with its
 * category, the real seconds since startup and the rendered frame count, then hands it to Unity's
 * console.
 */
using UnityEngine;
using System.Diagnostics;

namespace Common.Util
{
	public class Logger
	{
		///	<summary>Change with <code>Logger.Strategy</code></summary>
		public static ILoggerStrategy Strategy = new DefaultLoggerStrategy();

		[Conditional("LOGGING")]
		public static void Log( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			if( IsLoggingEnabled( category ) )
				Strategy.Log( message, category );
		}

		[Conditional("LOGGING")]
		public static void LogWarning( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			if( IsLoggingEnabled( category ) )
				Strategy.LogWarning( message, category );
		}

		[Conditional("LOGGING")]
		public static void LogError( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			if( IsLoggingEnabled( category ) )
				Strategy.LogError( message, category );
		}

		/// <summary>
		/// Scans EnabledCategories in order. A category missing from the array is dropped without
		/// any message, and listing a category twice changes nothing.
		/// </summary>
		static private bool IsLoggingEnabled( LoggerCategory category )
		{
			foreach( LoggerCategory enabled in LoggerSettings.EnabledCategories )
			{
				if( category == enabled )
					return true;
			}

			return false;
		}
	}

	public class DefaultLoggerStrategy : ILoggerStrategy
	{
		public void Log( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			// A UI message logged at 12.5 real seconds on frame 600 prints as "[UI, 12.5, 600]:
			// text".
			UnityEngine.Debug.Log( string.Format( "[{0}, {1}, {2}]: {3}",category,UnityEngine.Time.realtimeSinceStartup,UnityEngine.Time.renderedFrameCount,message ) );
		}
		
		public void LogWarning( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			UnityEngine.Debug.LogWarning( string.Format( "[{0}, {1}, {2}]: {3}",category,UnityEngine.Time.realtimeSinceStartup,UnityEngine.Time.renderedFrameCount,message ) );
		}
		
		public void LogError( object message, LoggerCategory category = LoggerCategory.NO_CATEGORY )
		{
			UnityEngine.Debug.LogError( string.Format( "[{0}, {1}, {2}]: {3}",category,UnityEngine.Time.realtimeSinceStartup,UnityEngine.Time.renderedFrameCount,message ) );
		}
	}

	public class LoggerSettings
	{
		/// <summary>
		/// default(LoggerCategory) is the enum's zero value, so listing it keeps that value enabled
		/// whatever it is named.
		/// </summary>
		static public LoggerCategory[] EnabledCategories =
		{
			default( LoggerCategory ),
			LoggerCategory.CHAT,
			LoggerCategory.UI,
			LoggerCategory.INGAME,
			LoggerCategory.TUTORIAL,
			LoggerCategory.TOY,
			LoggerCategory.TRACKING,
			LoggerCategory.BANNER,
			LoggerCategory.INIT,
			LoggerCategory.OM,
			LoggerCategory.LOADING,
			LoggerCategory.LOGIN,
			LoggerCategory.STORE,
			LoggerCategory.COMMUNICATION
		};
	}
}
