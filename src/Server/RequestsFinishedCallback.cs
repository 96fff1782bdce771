namespace Server
{
	/// <summary>
	/// Called when the server has no more requests to send, and when its initialization is done.
	/// </summary>
	public delegate void RequestsFinishedCallback();
}
