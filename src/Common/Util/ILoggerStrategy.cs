namespace Common.Util
{
	public interface ILoggerStrategy
	{
		/// <summary>
		/// Category defaults to NO_CATEGORY, so callers may omit it.
		/// </summary>
		void WriteLogInfo(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);

		void WriteLogWarning(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);

		void WriteLogError(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY);
	}
}
