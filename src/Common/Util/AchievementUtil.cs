using System.Collections.Generic;
using Common.Achievements;
using Common.ObjectManager;

namespace Common.Util
{
	/// <summary>
	/// The achievements a list shows.
	/// </summary>
	public static class AchievementUtil
	{
		/// <summary>
		/// One achievement of each category (type): its first one whose reward is not claimed.
		/// </summary>
		public static Achievement[] GetTypeAchievments()
		{
			List<Achievement> shown = new List<Achievement>();
			HashSet<Category> categories = new HashSet<Category>();
			foreach (Achievement achievement in ObjectManagerHub.Instance.AchievementManager.GetAchievements())
			{
				if (achievement.GetState() != AchievementState.Claimed && categories.Add(achievement.category))
				{
					shown.Add(achievement);
				}
			}
			return shown.ToArray();
		}
	}
}
