/*
 * Pairs an integer hash key with an event type, both set once in the constructor and exposed only
 * through read-only properties.
 */
namespace Common
{
	using UnityEngine;

	using Common.EventManagement;

	namespace ObjectManager
	{
		public class DispatcherReference
		{
			private int _hashKey;
			private Events _eventType;

			public DispatcherReference(int hashKey, Events eventType)
			{
				_hashKey		= hashKey;
				_eventType		= eventType;
			}

			public int hashKey
			{
				get
				{
					return _hashKey;
				}
			}

			public Events eventType
			{
				get
				{
					return _eventType;
				}
			}
		}
	}
}
