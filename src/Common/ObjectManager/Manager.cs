using Common.EventManagement;
using System.Collections.Generic;


namespace Common.ObjectManager
{
	/// <summary>
	/// Manager. Holds an event dispatcher and provides access to the managed data by the index given. All the methods are virtual, so that you can overwrite the construction procedure for
	/// a module.
	/// </summary>
	public abstract class Manager<T, U> where T : ManagedObject<U> where U : class
	{
		protected abstract T CreateObject( int ID, U o );

		protected Dictionary<int, T> objects = new Dictionary<int, T>();

		protected Events events = new Events();

		public Events dispatcher {
			get {
				return events;
			}
		}

		/// <summary>
		/// Adds a MonoBehaviour to the manager and registers the object.
		/// </summary>
		public virtual void Add( int ID, U o )
		{
			// An ID that is already present is replaced. The earlier entry is not unregistered
			// here.
			objects[ID] = CreateObject( ID, o );
			objects[ID].Register();
			if ( o as IManageableObject != null )
			{
				( o as IManageableObject ).DispRef = new DispatcherReference( ID, this.dispatcher );
			}
		}

		/// <summary>
		/// Removes the component found by the id from the manager
		/// </summary>
		public virtual void Remove( int ID )
		{
			// Unknown IDs are ignored. Listeners are told about the removal before the object's
			// reference is cleared.
			if ( objects.ContainsKey( ID ) )
			{
				objects[ID].Unregister();
				objects[ID].ClearDispatcherRef();
				bool Success = objects.Remove(ID);
			}
		}
	}
}
