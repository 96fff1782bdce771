using NpAuth;

namespace WELVIVIK
{
	/// <summary>
	/// Receives the platform's reply to one request.
	/// </summary>
	public interface INPListener : INPListenerType
	{
		void OnResult(NPResult result);
	}
}
