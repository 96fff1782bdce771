/*
 * Plain-object counterpart of MonoBehaviourWithDispatcher; since the dispatcher is protected, a
 * subclass that sets it to null sends RaiseEvent to the global Events.Instance.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Util;
using Common.Obfuscation;

namespace Common.ObjectManager
{
	public abstract class ObjectWithDispatcher : IObjectWithDispatcher
	{

		[System.NonSerialized]
		protected Events dispatcher = new Events();

		public Events Dispatcher {
			get {
				return dispatcher;

			}

		}

		public void RaiseEvent( Common.EventManagement.GameEvent e )
		{
			if ( dispatcher != null )
			{
				dispatcher.Dispatch( e );
			}
			else
			{
				// Fire to main dispatcher
				Events.Instance.Dispatch( e );
			}
		}
	}
}
