namespace Login
{
	/// <summary>
	/// What LoginHelper reports back to: the device login and the login screen.
	/// </summary>
	public interface LoginRequester
	{
		void DisplayErrorMessage(string errorMessage);

		void LoginSucceeded();
	}
}
