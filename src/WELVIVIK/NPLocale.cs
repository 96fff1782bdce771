namespace WELVIVIK
{
	/// <summary>
	/// The player's locale as the platform reports it; sent as its integer value.
	/// </summary>
	public enum NPLocale
	{
		EN_US
	}
}
