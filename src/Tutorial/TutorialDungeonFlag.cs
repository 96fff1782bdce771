using Common.Util;

namespace Tutorial
{
	/// <summary>
	/// The saved mark that the tutorial dungeon is still to be played: TutorialManager sets it
	/// while the TutorialDungeon value is 0, and TutorialDungeonCleanup deletes the key once the
	/// dungeon is done.
	/// </summary>
	public class TutorialDungeonFlag
	{
		public const string Key = "TutorialDungeon";

		public void SetValue(bool value)
		{
			PlayerPrefsUtil.SetBool(Key, value);
		}

		/// <summary>Whether the tutorial dungeon is still to be played, so it is the one in play.</summary>
		public bool GetValue()
		{
			return PlayerPrefsUtil.GetBool(Key, false);
		}
	}
}
