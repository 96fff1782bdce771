namespace Common.UI.Dialogs
{
	/// <summary>
	/// The tags popups are opened with when the popup's back step must act differently.
	/// </summary>
	public static class DialogNames
	{
		public const string LevelUpDialog = "LevelUpDialog";
		public const string BannerInfoDialog = "BannerInfoDialog";
	}
}
