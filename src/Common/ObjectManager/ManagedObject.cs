using Common.EventManagement;
using UnityEngine;


namespace Common.ObjectManager
{
	/// <summary>
	/// Managed object. This wrapper is used to add MonoBehaviours to the managers to be able to hook
	/// into the start and stop procedure to register/unregister these objects into the dispatch system
	/// and manager.
	/// </summary>
	public class ManagedObject<T> where T : class
	{

		protected int id;

		protected Events events;

		T _Object;

		/// <summary>
		/// OnInitialize runs from the base constructor, so an override sees id, events and mObject,
		/// but not anything set in a derived constructor body.
		/// </summary>
		public ManagedObject( int id, T obj, Events events )
		{
			this.id = id;
			this.events = events;
			_Object = obj;
			OnInitialize();
		}

		public T mObject {
			get {
				return _Object;
			}
		}

		protected virtual void OnInitialize()
		{
		}

		/// <summary>
		/// Passing the object already held raises no events. Otherwise the old object is
		/// unregistered first, then the new one is registered.
		/// </summary>
		protected A ReplaceRegistered<A>( ref A io, A o ) where A : class
		{
			if ( io == o )
			{
				return io;
			}
			UnregisterDispatcher( io );
			io = o;
			RegisterDispatcher( io );

			return io;
		}

		protected void RegisterDispatcher<A>( A obj )
		{
			if ( obj != null )
			{
				// The registration event is raised for any non-null object. Only IManageableObject
				// instances also receive a DispatcherReference.
				RaiseRegistrationEvent( obj, true );
				if ( obj as IManageableObject != null )
				{
					( obj as IManageableObject ).DispRef = new DispatcherReference( id, events );
				}
			}
		}

		protected void UnregisterDispatcher<A>( A obj )
		{
			if ( obj != null )
			{
				// The reference is cleared before the unregistration event, so the object can no
				// longer raise events while listeners react.
				if ( obj as IManageableObject != null )
				{
					( obj as IManageableObject ).ClearDispRef();
				}
				RaiseRegistrationEvent( obj, false );
			}
		}

		protected void RaiseRegistrationEvent<A>( A o, bool register )
		{
			// Without a dispatcher, registration changes are not announced.
			if ( events != null )
			{
				events.Dispatch( new RegistrationEvent<A>( id, o, register ) );
			}
		}

		public void Register()
		{
			RaiseRegistrationEvent<T>( _Object, true );
		}

		public void Unregister()
		{
			RaiseRegistrationEvent<T>( _Object, false );
		}

		public void ClearDispatcherRef()
		{
			if ( _Object as IManageableObject != null )
			{
				( _Object as IManageableObject ).ClearDispRef();
			}
		}
	}
}
