namespace WELVIVIK
{
	/// <summary>
	/// A local notification for the platform to schedule: its id, text, meta data, push type and
	/// the time to show it.
	/// </summary>
	public class NPNotificationData
	{
		public int notificationID;
		public string message;
		public string meta;
		public int pushType;
		public NPNotificationTime time = new NPNotificationTime();
	}

	public class NPNotificationTime
	{
		public int year;
		public int month;
		public int day;
		public int hour;
		public int minute;
		public int sec;
	}
}
