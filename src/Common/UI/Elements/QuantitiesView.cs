using UIManagement;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// The quantity meters on the unscaled UI root (gold, souls and the like). Its config follows
	/// the UI manager's dialogs and lays the meters out for the top dialog.
	/// </summary>
	public class QuantitiesView : MonoBehaviour
	{
		private QuantitiesConfig config;

		/// <summary>
		/// Starts following the manager's dialogs.
		/// </summary>
		public void InitConfig(UIManager manager)
		{
			config = new QuantitiesConfig(this, manager);
		}

		/// <summary>
		/// Lays the meters out again for the top dialog.
		/// </summary>
		public void UpdateLayout()
		{
			if (config != null)
				config.RefreshDialogLayout();
		}

		/// <summary>
		/// Stops following the dialogs.
		/// </summary>
		public void Shutdown()
		{
			if (config != null)
				config.IgnoreDialogs = true;
			config = null;
		}
	}
}
