using Common.EventManagement;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Manager
{
	/// <summary>
	/// A behaviour that re-lays itself out on the UI manager's UIDidChangeEvent (after the UI root
	/// has been resized): subclasses call RegisterOnUIDidChangeEvent and override OnUIDidChange.
	/// </summary>
	public abstract class MonoBehaviourWithUIEvents : MonoBehaviour
	{
		private bool registered;

		protected void RegisterOnUIDidChangeEvent()
		{
			if (!registered)
			{
				registered = true;
				ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<UIDidChangeEvent>(OnUIDidChangeEvent);
			}
		}

		private void OnUIDidChangeEvent(UIDidChangeEvent e)
		{
			OnUIDidChange(e);
		}

		protected abstract void OnUIDidChange(UIDidChangeEvent e = null);

		protected virtual void OnDestroy()
		{
			if (registered && ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.DialogManager != null)
			{
				ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<UIDidChangeEvent>(OnUIDidChangeEvent);
			}
		}
	}
}
