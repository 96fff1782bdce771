namespace Common.Config
{
	/// <summary>
	/// Keys of the game server's answers that the client reads.
	/// </summary>
	public static class JsonTags
	{
		public const string MAINTENANCE_SECONDS_UNTIL_MAINTENANCE = "seconds_until_maintenance";
	}
}
