namespace Common.Util
{
	/// <summary>
	/// Keys of the global cost modifiers for the kinds of upgrade.
	/// </summary>
	public static class UpgradesConstants
	{
		public const string BUILDINGS = "buildings";
	}
}
