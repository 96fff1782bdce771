namespace Common.Util
{
	/// <summary>
	/// Paths under Resources of assets loaded by code.
	/// </summary>
	public static class ResourcePath
	{
		/// <summary>
		/// The font of the debug GUI styles (StyleFactory).
		/// </summary>
		public const string UI_FONT = "UI/Fonts/UIFont";
	}
}
