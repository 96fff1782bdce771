namespace Common.EventManagement
{
	/// <summary>
	/// A step of the game's start, with the progress reached so far (0 to 1).
	/// </summary>
	public class InitEvent : GameEventWithType<InitType>
	{
		private readonly float progress;

		public InitEvent(InitType type, float progress) : base(type)
		{
			this.progress = progress;
		}

		public float Progress
		{
			get { return progress; }
		}
	}
}
