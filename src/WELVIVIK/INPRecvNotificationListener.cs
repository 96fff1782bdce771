namespace WELVIVIK
{
	/// <summary>
	/// Receives the push notifications the platform delivers.
	/// </summary>
	public interface INPRecvNotificationListener
	{
	}
}
