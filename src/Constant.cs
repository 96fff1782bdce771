/// <summary>
/// Fixed texts: the game server's messages (CurrentRequest), loca keys of its popups.
/// </summary>
public static class Constant
{
	public const string REQUEST = "Request timed out: ";
	public const string CONNECTION_ERROR_FORMAT = "{0}\nurl: {1}\nparameters: {2}";
	public const string UPDATE_VERSION_TITLE = "update_version_title";
	public const string UPDATE_VERSION_MESSAGE = "update_version_text";
	public const string UPDATE_TITLE_ID = "update_client_title";
	public const string UPDATE_CLIENT = "update_client_text";
	public const string RESULT_ERROR = "Handling the answer to {0} ({1}) failed: {2}\n{3}\n{4}\n{5}";
	public const string RESULT_ERROR_EMPTY = "Empty answer to ";
	public const string TRUNCATED_SUFFIX = "...";
	public const string MASKED_VALUE = "***";
	public const string PROCESS_RESULT_NG = "Request failed with status ";
	public const string SEPARATOR = ": ";
	public const string REQUEST_PARAMS = "\nparameters: ";
}
