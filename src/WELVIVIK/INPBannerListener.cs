/*
 * Declares a memberless interface deriving from INPListenerType; implementing it only marks a
 * type.
 */
using NpAuth;

namespace WELVIVIK
{
	public interface INPBannerListener : INPListenerType
	{
	}
}
