using Common.UI.Dialogs;
using UnityEngine;

namespace Common.UI.Manager
{
	/// <summary>
	/// The base of the dialogs' view models. The first frame of the dialog inits the view model,
	/// after the UI manager has handed the dialog its data; a dialog opened again is refreshed.
	/// </summary>
	public class ViewModel : MonoBehaviour, IViewModel
	{
		/// <summary>Shows the texts of SetInfo, when the dialog has an info area.</summary>
		public UILabel infoHeader;

		public UILabel infoText;

		/// <summary>Set when the view model's data changed and the view still shows the old.</summary>
		public bool IsDirty { get; set; }

		protected virtual void Start()
		{
			InitViewModel();
		}

		public virtual void InitViewModel()
		{
		}

		public virtual void Refresh()
		{
		}

		/// <summary>
		/// Shows the texts in the info area; null clears it.
		/// </summary>
		public void SetInfo(InfoData data)
		{
			if (infoHeader != null)
				infoHeader.text = data == null ? string.Empty : data.header;
			if (infoText != null)
				infoText.text = data == null ? string.Empty : data.text;
		}
	}
}
