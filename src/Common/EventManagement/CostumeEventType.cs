/*
 * Two costume event kinds, Add as 0 and Change as 1.
 */
namespace Common.EventManagement
{
	public enum CostumeEventType
	{
		Add,
		Change
	}
}
