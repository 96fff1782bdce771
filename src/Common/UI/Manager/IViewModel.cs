namespace Common.UI.Manager
{
	/// <summary>
	/// A interface for an ViewModel, that triggers the View to update itself.
	/// </summary>
	public interface IViewModel
	{
		/// <summary>
		/// Inits the ViewModel with default values
		/// </summary>
		void InitViewModel();

		/// <summary>
		/// Asks the view to redraw from current view model values.
		/// </summary>
		void Refresh();
    }

}
