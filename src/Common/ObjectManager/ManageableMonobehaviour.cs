/*
 * MonoBehaviour side of IManageableObject: once a manager assigns DispRef, RaiseEvent stamps each
 * event with the reference's hashKey and dispatches it.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Util;

namespace Common.ObjectManager
{
	public abstract class ManageableMonobehaviour : MonoBehaviour, IManageableObject
	{

		private DispatcherReference _DispRef;

		#region IManageableObject implementation

		public DispatcherReference DispRef {

			get {
				return _DispRef;
			}
			set {
				_DispRef = value;
			}
		}

		public void RaiseEvent( Common.EventManagement.ManagedObjectEvent e )
		{
			// Before registration or after ClearDispRef, the event is silently dropped.
			if ( _DispRef != null )
			{
				e.id = _DispRef.hashKey;
				_DispRef.eventType.Dispatch( e );
			}
		}

		public void ClearDispRef()
		{
			_DispRef = null;
		}

		#endregion
	}
}
