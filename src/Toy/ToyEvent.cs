using Common.EventManagement;

namespace Toy
{
	/// <summary>
	/// A step of the Toy sign-in SDK, dispatched on the global Events by LoginHelper.
	/// </summary>
	public class ToyEvent : GameEvent
	{
		public readonly TOY_EVENT_TYPE toyEventType;

		public ToyEvent(TOY_EVENT_TYPE toyEventType)
		{
			this.toyEventType = toyEventType;
		}
	}
}
