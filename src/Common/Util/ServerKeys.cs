namespace Common.Util
{
	/// <summary>
	/// The hero training command and the fields of its request and answer.
	/// </summary>
	public static class ServerKeys
	{
		public const string HERO_TRAIN = "hero/train";
		public const string STATUS = "status";
		public const string OK = "ok";
		public const string HERO = "hero";
		public const string ITEMS = "items";
		public const string TRAIT_ID = "trait_id";
		public const string PLAYER_ID = "player_id";
		public const string HERO_ID = "hero_id";
	}
}
