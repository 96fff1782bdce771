/// <summary>
/// Holds one quest event type, completion, which is also the default value zero.
/// </summary>
public enum QUEST_EVENT_TYPE
{
	COMPLETE
}
