/*
 * Single-member enum; Opened is 0, which is also the type's default value.
 */
namespace Common.EventManagement
{
	public enum ChestEventType
	{
		Opened
	}
}
