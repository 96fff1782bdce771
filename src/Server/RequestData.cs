/*
 * Names and values differ here: KEY_STATUS_CODE is "status", KEY_REQUEST_HEAD is "response" and
 * KEY_BODY is "message", and KEY_URL_SUFFIX is only the ending "_url", so match server fields by
 * value, not by constant name.
 */
namespace Server
{
	/// <summary>
	/// The keys of the remote game server's answers.
	/// </summary>
	public static class RequestData
	{
		public const string KEY_STATUS_CODE = "status";
		public const string KEY_REQUEST_HEAD = "response";
		public const string KEY_BODY = "message";
		public const string KEY_URL = "url";
		public const string KEY_URL_SUFFIX = "_url";
		public const string KEY_MASKED = "masked";
		public const string KEY_NEXT_RES = "next_res";
		public const string KEY_UPDATE_RES = "update_res";
		public const string KEY_UPDATE_URL = "update_url";
		public const string BANACCOUNT_ERROR = "account_banned";
	}
}
