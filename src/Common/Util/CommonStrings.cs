namespace Common.Util
{
	/// <summary>
	/// The keys the messages share: their localization keys, the placeholders those texts hold
	/// and the names of the message data fields.
	/// </summary>
	public static class CommonStrings
	{
		// Data fields.
		public const string INTEGER_AMOUNT = "amount";
		public const string FRIEND_ID = "friend_id";
		public const string DESCRIPTION = "description";
		public const string MESSAGE_TYPE = "message_type";

		// Templates.
		public const string RENAME_ME_3_SPACE = "message_arena_rank";
		public const string RENAME_ME_COLON_SPACE = "message_arena_wave";
		public const string XP_FOR_HERO = "message_xp_for_hero";
		public const string XP_FOR_ANY_HERO = "message_xp_for_any_hero";
		public const string HOUR_KEY = "message_dungeon_key_refill";
		public const string INTEGER_DUNGEON_KEY = "message_dungeon_key_add";
		public const string INTEGER_DUNGEON_KEY_INCREASE_MAX = "message_dungeon_key_increase_max";

		// Placeholders; RENAME_ME and RENAME_ME_2 are also the name fields of friend messages.
		public const string RENAME_ME = "%NAME%";
		public const string RENAME_ME_2 = "%FRIEND%";
		public const string NOTIFICATION_ARENA_CLEAR_MESSAGE = "%PREVIOUS%";
		public const string INTEGER_TO = "%CURRENT%";
		public const string ARENA_WAVE_TITLE = "%WAVE%";
		public const string INTEGER_XP = "%XP%";
		public const string FRIEND_REQUEST = "%REQUESTER%";
		public const string INTEGER_DUNGEON_KEY_REFILL = "%HOURS%";
	}
}
