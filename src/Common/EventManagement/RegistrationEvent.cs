namespace Common.EventManagement
{
	/// <summary>
	/// A manager's object was registered (register true) or unregistered.
	/// </summary>
	public class RegistrationEvent<T> : ManagedObjectEvent
	{
		public readonly T registeredObject;

		public readonly bool register;

		public RegistrationEvent(int id, T registeredObject, bool register) : base(id)
		{
			this.registeredObject = registeredObject;
			this.register = register;
		}
	}
}
