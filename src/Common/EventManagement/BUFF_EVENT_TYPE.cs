/*
 * Names the two buff events: a buff being added or removed.
 */
namespace Common.EventManagement
{
	public enum BUFF_EVENT_TYPE
	{
		ADD,
		REMOVE
	}
}
