/*
 * Upgrade event kinds: GEM is 0 and ORB is 1, nothing else.
 */
namespace Common.EventManagement
{
	public enum ItemUpgradedEventType
	{
		GEM,
		ORB
	}
}
