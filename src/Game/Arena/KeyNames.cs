namespace Game.Arena
{
    /// <summary>
    /// The arena's server commands and the keys of their payloads.
    /// </summary>
    public static class KeyNames
    {
        public const string ARENA_START = "arena/start";
        public const string NEW_ARENA_WAVE = "arena/newWave";
        public const string ARENA_CLOSED = "arena/close";

        public const string ARENA_ID = "arena_id";
        public const string DEVICE = "device";
        public const string LIVES_REMAINING = "lives_remaining";
        public const string ARENA_WAVE = "wave";
        public const string WAVE_ID = "wave_id";
        public const string TOTAL_TIME = "total_time";
        public const string ARENA_SCORE = "score";

        /// <summary>Tracking: the prefix of a wave's value, and the suffix of a completed arena.</summary>
        public const string WAVE = "wave_";
        public const string DUNGEON_COMPLETE = "_complete";
    }
}
