using Common.ObjectManager;
using UIManagement;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The tutorial statement dialog (DIALOG_TYPE.TUTORIAL_STATEMENT).
	/// </summary>
	public class HintStatementUI : MonoBehaviour
	{
		/// <summary>
		/// With true, a closed statement dialog is kept in the UI manager's dialog cache for reuse
		/// instead of being destroyed; with false it no longer is. Returns the kept dialog, or null
		/// while there is none.
		/// </summary>
		public static GameObject SetupAsCached(bool cached)
		{
			DialogCache cache = ObjectManagerHub.Instance.DialogManager.GetDialogCache();
			cache.cacheableTypes.Remove(DIALOG_TYPE.TUTORIAL_STATEMENT);
			if (cached)
			{
				cache.cacheableTypes.Add(DIALOG_TYPE.TUTORIAL_STATEMENT);
			}
			return cache.Get(DIALOG_TYPE.TUTORIAL_STATEMENT);
		}
	}
}
