using System.Collections.Generic;
using NpAuth;
using UnityEngine;

namespace WELVIVIK
{
	/// <summary>
	/// The component on NPAccount's host object: it keeps the listeners that NPAccount registers
	/// (by SendMessage) until the native side answers for them.
	/// </summary>
	public class NPAccountUnityWrapper : MonoBehaviour
	{
		private readonly Dictionary<string, INPListenerType> listeners = new Dictionary<string, INPListenerType>();

		private INPRecvNotificationListener notificationListener;

		private INPGCMListener gcmListener;

		/// <summary>
		/// info holds the listener and its key, in that order.
		/// </summary>
		private void registerListenerForKey(object[] info)
		{
			listeners[(string)info[1]] = (INPListenerType)info[0];
		}

		private void onRecvPush(INPRecvNotificationListener listener)
		{
			notificationListener = listener;
		}

		private void m_InstanceMethodOnGCMResult(INPGCMListener listener)
		{
			gcmListener = listener;
		}
	}
}
