/*
 * Adds no members to INPListenerType; it serves only as a distinct type to implement.
 */
using NpAuth;

namespace WELVIVIK
{
	public interface INPOnCloseListener : INPListenerType
	{
	}
}
