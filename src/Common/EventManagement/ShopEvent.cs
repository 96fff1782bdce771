namespace Common.EventManagement
{
	/// <summary>
	/// A shop (id) changed: an offer of it was bought.
	/// </summary>
	public class ShopEvent : GameEventWithType<SHOP_EVENT_TYPE>
	{
		public readonly int id;

		public ShopEvent(SHOP_EVENT_TYPE type, int id) : base(type)
		{
			this.id = id;
		}

		public SHOP_EVENT_TYPE GetEventType()
		{
			return EventType;
		}
	}
}
