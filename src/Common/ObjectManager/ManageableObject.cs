/*
 * Has the same dispatcher-reference behaviour as ManageableMonobehaviour, but for plain objects
 * that are not Unity components.
 */
using UnityEngine;
using Common.Util;

namespace Common.ObjectManager
{
	public abstract class ManageableObject : IManageableObject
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
			if ( _DispRef != null )
			{
				// Overwrites any id already on the event, so listeners see the registered owner's
				// key.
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
