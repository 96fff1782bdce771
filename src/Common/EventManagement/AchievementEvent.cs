namespace Common.EventManagement
{
	/// <summary>
	/// An achievement was unlocked or its reward claimed.
	/// </summary>
	public class AchievementEvent : GameEventWithType<ACHIEVEMENT_EVENT_TYPE>
	{
		public AchievementEvent(ACHIEVEMENT_EVENT_TYPE eventType) : base(eventType)
		{
		}
	}
}
