namespace Common.Util
{
	/// <summary>
	/// Empty texts: no tracking detail, and no name override of the inventory button.
	/// </summary>
	public static class ConstantStrings
	{
		public const string Empty = "";
		public const string Value = "";
	}
}
