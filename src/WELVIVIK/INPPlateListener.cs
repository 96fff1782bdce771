/*
 * Marker interface: inherits INPListenerType and declares nothing of its own.
 */
using NpAuth;

namespace WELVIVIK
{
	public interface INPPlateListener : INPListenerType
	{
	}
}
