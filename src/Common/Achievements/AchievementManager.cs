using Common.ObjectManager;

namespace Common.Achievements
{
	/// <summary>
	/// The player's achievements: its dispatcher tells listeners (the XP meter, the tutorial)
	/// when one is unlocked or claimed (AchievementEvent).
	/// </summary>
	public class AchievementManager : ObjectWithDispatcher
	{
	}
}
