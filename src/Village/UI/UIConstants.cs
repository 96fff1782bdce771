namespace Village.UI
{
	/// <summary>
	/// Names of the village screens' dialog triggers.
	/// </summary>
	public static class UIConstants
	{
		public const string BACK = "Back";
	}
}
