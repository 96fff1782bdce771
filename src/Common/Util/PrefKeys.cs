namespace Common.Util
{
	/// <summary>
	/// Keys of the settings the sign-in helpers keep on the device.
	/// </summary>
	public static class PrefKeys
	{
		public const string PREFKEY_BIG_TUTO = "big_tutorial";
	}
}
