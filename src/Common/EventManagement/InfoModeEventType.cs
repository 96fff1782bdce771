/*
 * Two event kinds in declaration order, Spawn 0 and Destroy 1.
 */
namespace Common.EventManagement
{
	public enum InfoModeEventType
	{
		Spawn,
		Destroy
	}
}
