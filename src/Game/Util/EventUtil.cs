using System.Collections.Generic;
using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Adds a target's method by name to an NGUI delegate list, and takes it off again.
	/// </summary>
	public static class EventUtil
	{
		/// <summary>
		/// Returns the added delegate, the handle RemoveDelegate takes.
		/// </summary>
		public static EventDelegate AddDelegate(List<EventDelegate> list, MonoBehaviour target, string methodName)
		{
			EventDelegate del = new EventDelegate(target, methodName);
			EventDelegate.Add(list, del);
			return del;
		}

		public static void RemoveDelegate(List<EventDelegate> list, EventDelegate del)
		{
			EventDelegate.Remove(list, del);
		}
	}
}
