namespace NpAuth
{
	/// <summary>
	/// Any listener that the platform account bridge keeps under a request key until the native
	/// reply for that key arrives.
	/// </summary>
	public interface INPListenerType
	{
	}
}
