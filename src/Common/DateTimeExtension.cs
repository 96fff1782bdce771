/*
 * Gives DateTime values a Unix-time conversion, measured from a fixed UTC epoch.
 */
using System;

namespace Common
{
	public static class DateTimeExtension
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Whole seconds since 1970-01-01 UTC.
		/// </summary>
		public static long ToUnixTimestamp(this DateTime time)
		{
			// Local and Unspecified kinds are shifted from local time to UTC first; the cast
			// truncates toward zero, so -1.5 s gives -1.
			return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
		}
	}
}
