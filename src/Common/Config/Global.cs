namespace Common.Config
{
	/// <summary>
	/// Localization keys of names the village scene shares.
	/// </summary>
	public static class Global
	{
		/// <summary>
		/// The main village viewpoint: the camera position child and animation state carry this
		/// key's text as their name.
		/// </summary>
		public const string LOCALIZE_ANIMATIONSTATEMAIN = "animation_state_main";
	}
}
