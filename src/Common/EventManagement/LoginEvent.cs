namespace Common.EventManagement
{
	/// <summary>
	/// A login finished; Kind tells which one.
	/// </summary>
	public class LoginEvent : GameEvent
	{
		public enum EventKind
		{
			/// <summary>A login with a real (not a guest) account.</summary>
			REAL_PHOTON_LOGIN
		}

		private readonly EventKind kind;

		public LoginEvent(EventKind kind)
		{
			this.kind = kind;
		}

		public EventKind Kind
		{
			get { return kind; }
		}
	}
}
