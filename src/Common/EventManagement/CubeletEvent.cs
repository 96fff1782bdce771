namespace Common.EventManagement
{
	/// <summary>
	/// The player's cubelets changed.
	/// </summary>
	public class CubeletEvent : GameEvent
	{
		public readonly CUBELET_EVENT_TYPE type;

		public CubeletEvent(CUBELET_EVENT_TYPE type)
		{
			this.type = type;
		}
	}
}
