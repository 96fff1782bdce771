namespace WELVIVIK
{
	/// <summary>
	/// The player's country as the platform reports it; sent as its integer value.
	/// </summary>
	public enum NPCountry
	{
		UnitedStates
	}
}
