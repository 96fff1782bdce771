/*
 * Checks that Logger passes messages of enabled categories to the installed strategy and drops the
 * rest, with a strategy that records each call with its level and category.
 */
using System.Collections.Generic;
using Common.Util;
using Xunit;

namespace Game.Tests
{
	public class LoggerTests
	{
		class Recorder : ILoggerStrategy
		{
			public readonly List<string> Lines = new List<string>();

			public void Log(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add("log " + category + " " + message);
			}

			public void LogWarning(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add("warning " + category + " " + message);
			}

			public void LogError(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add("error " + category + " " + message);
			}
		}

		[Fact]
		public void EnabledCategoriesReachTheStrategyAndOthersAreDropped()
		{
			// The previous strategy is restored in finally, so later tests log as before even if a
			// call throws.
			ILoggerStrategy previous = Logger.Strategy;
			Recorder recorder = new Recorder();
			Logger.Strategy = recorder;
			try
			{
				Logger.Log("joined", LoggerCategory.LOGIN);
				Logger.LogWarning("plain");
				Logger.LogError("wandering", LoggerCategory.AI);
				Logger.LogError("lost", LoggerCategory.COMMUNICATION);
			}
			finally
			{
				Logger.Strategy = previous;
			}
			// The AI error is missing, so that category is off; the warning without a category
			// arrives as NO_CATEGORY.
			Assert.Equal(new[] { "log LOGIN joined", "warning NO_CATEGORY plain", "error COMMUNICATION lost" }, recorder.Lines);
		}
	}
}
