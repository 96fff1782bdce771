namespace Common.Achievements
{
	/// <summary>
	/// An achievement's progress: not reached yet, reached with its reward to claim, claimed.
	/// </summary>
	public enum AchievementState
	{
		Locked,
		Unlocked,
		Claimed
	}
}
