using Common.EventManagement;

namespace Server
{
	/// <summary>
	/// The current request changed its status.
	/// </summary>
	public class RequestStatusEvent : GameEventWithType<RequestStatus>
	{
		public RequestStatusEvent(RequestStatus status) : base(status)
		{
		}
	}
}
