namespace Common.Util
{
	/// <summary>
	/// Field names of the server's dungeon key answers.
	/// </summary>
	public static class JsonConstants
	{
		public const string DUNGEON_KEYS = "dungeon_keys";
		public const string DUNGEON_KEY_AMOUNT = "amount";
		public const string DUNGEON_KEY_MAX = "max";
		public const string DUNGEON_TIME_OUTSTANDING = "time_outstanding";
		public const string TASK_ID = "task_id";
	}
}
