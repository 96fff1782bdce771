/*
 * Single member LevelUp with value 0, so also the default value.
 */
namespace Common.EventManagement
{
	public enum ProgressionEventType
	{
		LevelUp
	}
}
