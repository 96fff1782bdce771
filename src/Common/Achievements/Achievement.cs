using System.Collections.Generic;
using Common.Material;
using Common.Quest;
using Common.Util;

namespace Common.Achievements
{
	/// <summary>
	/// One of the player's achievements as the game server keeps it: its name, category,
	/// objective with its progress, reward and whether the reward was claimed.
	/// </summary>
	public class Achievement
	{
		public int id;
		public string idString;
		public Category category;
		public QuestObjective objective;
		public List<Currency> reward = new List<Currency>();
		public bool claimed;
		/// <summary>An achievement that the tutorial dungeon reaches and claims for the player.</summary>
		public bool tutorial;

		public AchievementState GetState()
		{
			if (claimed)
			{
				return AchievementState.Claimed;
			}
			return objective.IsComplete() ? AchievementState.Unlocked : AchievementState.Locked;
		}

		/// <summary>Reached and its reward not claimed yet.</summary>
		public bool CanClaim()
		{
			return GetState() == AchievementState.Unlocked;
		}

		public bool TutorialChallenge()
		{
			return tutorial;
		}

		public string GetLocalizedName()
		{
			return LocaUtil.Localize(idString);
		}
	}
}
