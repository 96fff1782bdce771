/*
 * Two error codes; TokenInvalid is 0, so a default-initialised value reads as TokenInvalid.
 */
namespace Server
{
	public enum ErrorCode
	{
		TokenInvalid,
		AccountBlocked
	}
}
