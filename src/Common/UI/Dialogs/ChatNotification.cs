using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The chat's notices outside the chat screen; the settings switch shows or hides them.
	/// </summary>
	public class ChatNotification : MonoBehaviour
	{
		public void Toggle(bool on)
		{
			gameObject.SetActive(on);
		}
	}
}
