/*
 * None is 0 and therefore the default value; Clear is 1.
 */
namespace Common.EventManagement
{
	public enum EventFlag
	{
		None,
		Clear
	}
}
