namespace WELVIVIK
{
	/// <summary>
	/// How the player signed in to the platform account. The SNS logins are 101 to 103.
	/// </summary>
	public enum NPLoginType
	{
		NPLoginTypeDefault = 0,
		NPLoginTypeGuest = 1,
		NPLoginTypeFaceBook = 101,
		NPLoginTypeGooglePlus = 102
	}
}
