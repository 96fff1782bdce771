/*
 * Five arena tracking event kinds numbered 0 to 4 in declaration order.
 */
namespace Common.Tracking
{
	public enum ArenaTrackingEventType
	{
		Enter,
		HeroKO,
		ArenaCleared,
		TimeUp,
		WaveCleared
	}
}
