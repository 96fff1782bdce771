/*
 * Two achievement event kinds: ACHIEVEMENT_UNLOCKED is 0 and ACHIEVEMENT_CLAIMED is 1.
 */
namespace Common.EventManagement
{
	public enum ACHIEVEMENT_EVENT_TYPE
	{
		ACHIEVEMENT_UNLOCKED,
		ACHIEVEMENT_CLAIMED
	}
}
