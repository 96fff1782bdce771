/*
 * Three timed chest event kinds: TimeOver 0, Update 1, Opened 2.
 */
namespace Common.EventManagement
{
	public enum TimedChestEventType
	{
		TimeOver,
		Update,
		Opened
	}
}
