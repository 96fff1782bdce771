/*
 * Single-member enum; Received is 0, which is also the type's default value.
 */
namespace Common.EventManagement
{
	public enum ArenaChestEventType
	{
		Received
	}
}
