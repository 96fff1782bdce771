/*
 * Memberless interface on INPListenerType; implementing it only gives a class this extra type.
 */
using NpAuth;

namespace WELVIVIK
{
	public interface INPEndingBannerListener : INPListenerType
	{
	}
}
