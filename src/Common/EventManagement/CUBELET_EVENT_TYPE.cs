namespace Common.EventManagement
{
	/// <summary>
	/// What happened to the player's cubelets: a count changed, or cubelets were converted.
	/// </summary>
	public enum CUBELET_EVENT_TYPE
	{
		UPDATED_CUBELET,
		CONVERT
	}
}
