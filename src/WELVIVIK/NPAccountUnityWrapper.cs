using UnityEngine;

namespace WELVIVIK
{
	/// <summary>
	/// The component on NPAccount's host object that receives its listener registrations (by
	/// SendMessage). No native side answers here (NPAccount.OnNativeResponse does nothing), so no
	/// listener is ever called back and none is kept.
	/// </summary>
	public class NPAccountUnityWrapper : MonoBehaviour
	{
		/// <summary>
		/// info holds the listener and its key, in that order.
		/// </summary>
		private void registerListenerForKey(object[] info)
		{
		}

		private void onRecvPush(INPRecvNotificationListener listener)
		{
		}

		private void m_InstanceMethodOnGCMResult(INPGCMListener listener)
		{
		}
	}
}
