/*
 * Contract for loggers with info, warning and error levels; each call takes a category, which
 * defaults to NO_CATEGORY.
 */
namespace Common.Util
{
	public interface ILoggerStrategy
	{
		void Log(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);

		void LogWarning(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);

		void LogError(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);
	}
}
