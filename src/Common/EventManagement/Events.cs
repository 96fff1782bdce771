using System;
using System.Collections.Generic;

namespace Common.EventManagement
{
	/// <summary>
	/// An event dispatcher. Listeners register per event class and receive every event of exactly
	/// that class; Instance is the game's global dispatcher, and objects with their own dispatcher
	/// create one with new Events().
	/// </summary>
	public class Events
	{
		public delegate void EventDelegate<T>(T e) where T : GameEvent;

		protected delegate void EventDelegate(GameEvent e);

		private static readonly Events instance = new Events();

		private readonly Dictionary<System.Type, EventDelegate> delegates = new Dictionary<System.Type, EventDelegate>();

		protected readonly Dictionary<Delegate, EventDelegate> listeners = new Dictionary<Delegate, EventDelegate>();

		public static Events Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Adding the same listener twice has no further effect.
		/// </summary>
		public virtual void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
		{
			if (listener == null || listeners.ContainsKey(listener))
			{
				return;
			}
			EventDelegate internalDelegate = e => listener((T)e);
			listeners[listener] = internalDelegate;
			EventDelegate existing;
			delegates[typeof(T)] = delegates.TryGetValue(typeof(T), out existing) ? existing + internalDelegate : internalDelegate;
		}

		public virtual void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
		{
			EventDelegate internalDelegate;
			if (listener == null || !listeners.TryGetValue(listener, out internalDelegate))
			{
				return;
			}
			EventDelegate existing;
			if (delegates.TryGetValue(typeof(T), out existing))
			{
				existing -= internalDelegate;
				if (existing == null)
				{
					delegates.Remove(typeof(T));
				}
				else
				{
					delegates[typeof(T)] = existing;
				}
			}
			listeners.Remove(listener);
		}

		/// <summary>
		/// Hands the event to the listeners of its class, in the order they were added.
		/// </summary>
		public void Dispatch(GameEvent e)
		{
			EventDelegate handlers;
			if (e != null && delegates.TryGetValue(e.GetType(), out handlers))
			{
				handlers(e);
			}
		}
	}
}
