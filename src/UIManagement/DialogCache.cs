using System.Collections.Generic;
using UnityEngine;

namespace UIManagement
{
	/// <summary>
	/// Keeps closed dialogs of the cacheable types, hidden under the UI root, so opening them again
	/// reuses the object instead of instantiating the prefab anew.
	/// </summary>
	public class DialogCache : MonoBehaviour
	{
		/// <summary>The dialog types that are kept for reuse.</summary>
		public List<DIALOG_TYPE> cacheableTypes = new List<DIALOG_TYPE>();

		private Dictionary<DIALOG_TYPE, GameObject> cache = new Dictionary<DIALOG_TYPE, GameObject>();

		/// <summary>
		/// Shows the kept dialog of the type; false when there is none to reuse.
		/// </summary>
		public bool Activate(DIALOG_TYPE type)
		{
			GameObject dialog;
			if (!cache.TryGetValue(type, out dialog) || dialog == null || dialog.activeSelf)
				return false;
			dialog.SetActive(true);
			return true;
		}

		/// <summary>
		/// Remembers a newly opened dialog when its type is cacheable.
		/// </summary>
		public void TryToCache(DIALOG_TYPE type, GameObject dialog)
		{
			if (cacheableTypes.Contains(type))
				cache[type] = dialog;
		}

		public GameObject Get(DIALOG_TYPE type)
		{
			GameObject dialog;
			cache.TryGetValue(type, out dialog);
			return dialog;
		}

		/// <summary>
		/// Hides the closing dialog for reuse; false when it is not kept, so the caller destroys it.
		/// </summary>
		public bool MoveToCache(DIALOG_TYPE type)
		{
			GameObject dialog;
			if (!cache.TryGetValue(type, out dialog) || dialog == null)
				return false;
			dialog.SetActive(false);
			return true;
		}

		/// <summary>
		/// Destroys every kept dialog.
		/// </summary>
		public void ShutDown()
		{
			foreach (GameObject dialog in cache.Values)
			{
				if (dialog != null)
					Destroy(dialog);
			}
			cache.Clear();
		}
	}
}
