using Common.ObjectManager;

namespace Common.Achievements
{
	/// <summary>
	/// The player's achievements: its dispatcher tells listeners (the XP meter, the tutorial)
	/// when one is unlocked or claimed (AchievementEvent).
	/// </summary>
	public class AchievementManager : ObjectWithDispatcher
	{
		/// <summary>
		/// Opens the achievements screen.
		/// </summary>
		public void ShowAchievements()
		{
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.ACHIEVEMENT_DIALOG, null);
		}
	}
}
