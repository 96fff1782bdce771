namespace Common.UI.Dialogs
{
	/// <summary>
	/// What the highscore dialog shows: the loader of its lists, a title in place of the
	/// difficulty's, whether the difficulty can be switched, and whether it opened as a popup.
	/// </summary>
	public class HighscoreData
	{
		public HighscoreLoader loader;
		public string TitleKey;
		public bool ShowDifficulty = true;
		public bool showPopup;
	}
}
