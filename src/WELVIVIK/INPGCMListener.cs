namespace WELVIVIK
{
	/// <summary>
	/// Receives the result of the push (GCM) registration.
	/// </summary>
	public interface INPGCMListener
	{
	}
}
