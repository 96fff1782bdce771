namespace UIManagement
{
	/// <summary>
	/// A dialog in the back history that takes the back step itself instead of being closed by
	/// the UI manager.
	/// </summary>
	public interface IHistory
	{
		void OnHistoryBack();
	}
}
