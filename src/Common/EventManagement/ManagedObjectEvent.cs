namespace Common.EventManagement
{
	/// <summary>
	/// An event about a managed object; id is the object's id in its manager.
	/// </summary>
	public class ManagedObjectEvent : GameEvent
	{
		public int id;

		public ManagedObjectEvent(int id)
		{
			this.id = id;
		}
	}
}
