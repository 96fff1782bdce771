namespace Common.EventManagement
{
	/// <summary>
	/// The player's level changed; Level_Current is the new level.
	/// </summary>
	public class PlayerProgressionEvent : GameEventWithType<ProgressionEventType>
	{
		public readonly int Level_Current;

		public PlayerProgressionEvent(ProgressionEventType eventType, int levelCurrent) : base(eventType)
		{
			Level_Current = levelCurrent;
		}
	}
}
