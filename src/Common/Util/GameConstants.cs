namespace Common.Util
{
	/// <summary>
	/// Keys of the settings the game keeps on the device.
	/// </summary>
	public static class GameConstants
	{
		public const string GKEY_DEVICE_ID = "device_id";
		public const string Suffix_Daily_Quest_Seen = "daily_quest_seen_";
	}
}
