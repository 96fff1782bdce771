namespace Common.EventManagement
{
	/// <summary>
	/// What happened to an inventory's slots.
	/// </summary>
	public enum ITEM_EVENT_TYPE
	{
		ADD,
		ADD_TO_EXISTING_SLOT,
		ADD_TO_NEW_SLOT,
		ADD_FAILED,
		REMOVE,
		REMOVE_SLOT,
		REMOVE_FAILED
	}
}
