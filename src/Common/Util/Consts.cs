namespace Common.Util
{
	/// <summary>
	/// Resource paths of the sound packs.
	/// </summary>
	public static class Consts
	{
		public const string SOUND_FILEPATH = "Sounds/";
		public const string FILEPATH_SOUND_PACK_WORLD_MAP = "WorldMapSounds";
		public const string FILEPATH_SOUND_PACK_HERO = "HeroSounds";
		public const string FILEPATH_SOUND_PACK_WINNING = "WinningSounds";
	}
}
