namespace WELVIVIK
{
	/// <summary>
	/// The social network of an SNS request; the values are those of the SNS logins in
	/// NPLoginType.
	/// </summary>
	public enum NPSnsType
	{
		NPSnsTypeFaceBook = 101,
		NPSnsTypeGooglePlus = 102
	}
}
