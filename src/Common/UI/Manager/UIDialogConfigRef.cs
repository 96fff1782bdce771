using UnityEngine;

namespace Common.UI.Manager
{
	/// <summary>
	/// Holds a dialog's UIDialogConfig on the dialog's root object, where the UI manager looks it
	/// up.
	/// </summary>
	public class UIDialogConfigRef : MonoBehaviour
	{
		public UIDialogConfig config;

		public UIDialogConfig GetConfig()
		{
			return config;
		}
	}
}
