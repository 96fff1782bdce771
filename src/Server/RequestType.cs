namespace Server
{
	/// <summary>
	/// Normal requests time out; Retryable and Persistent ones are retried until they succeed, and
	/// a Persistent one never expires.
	/// </summary>
	public enum RequestType
	{
		Normal,
		Retryable,
		Persistent
	}
}
