/*
 * Six hero tracking event kinds, Enter 0 through Reroll 5.
 */
namespace Common.Tracking
{
	public enum HeroTrackingEventType
	{
		Enter,
		Death,
		GiveUp,
		Revive,
		Clear,
		Reroll
	}
}
