namespace Common.EventManagement
{
	/// <summary>
	/// The preloader's progress: WarmUpFinished once the dungeon's assets are warmed up and the
	/// hero may appear.
	/// </summary>
	public class PreloaderEvent : GameEventWithType<PreloaderEventType>
	{
		public PreloaderEvent(PreloaderEventType eventType) : base(eventType)
		{
		}
	}
}
