namespace Common.Util
{
	/// <summary>
	/// Prefixes of the world map's settings kept on the device.
	/// </summary>
	public static class PlayerPrefConstants
	{
		public const string PLAYER_PREF_WORLD_MAP_UNLOCK_ANIMATION_PLAYED_BEFORE = "world_map_unlock_animation_played_";
		public const string PLAYER_PREF_PLAY_UNLOCK_ANIMATION = "play_unlock_animation_";
	}
}
