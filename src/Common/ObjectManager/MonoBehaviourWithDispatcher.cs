/*
 * Gives a component its own Events instance, and RaiseEvent sends to it, falling back to the
 * global Events.Instance only when the field is null.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Util;

namespace Common.ObjectManager
{
	public abstract class MonoBehaviourWithDispatcher : MonoBehaviour , IObjectWithDispatcher
	{
		#region IObjectWithDispatcher implementation

		/// <summary>
		/// Left out of Unity serialization and created by the field initializer.
		/// </summary>
		[System.NonSerialized]
		private Events _Dispatcher = new Events();

		public Events Dispatcher {
			get {
				return _Dispatcher;
			}
		}

		public void RaiseEvent( Common.EventManagement.GameEvent e )
		{
			if ( _Dispatcher != null )
			{
				_Dispatcher.Dispatch( e );

			}
			else
			{
				// Fire to main dispatcher
				Events.Instance.Dispatch( e );
			}
		}

		#endregion
	}
}
