namespace WELVIVIK
{
	/// <summary>
	/// Which push agreement popup the platform shows; sent as its integer value.
	/// </summary>
	public enum NPPushAgreementType
	{
	}
}
