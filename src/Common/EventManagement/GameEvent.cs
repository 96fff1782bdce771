namespace Common.EventManagement
{
	/// <summary>
	/// The base of every event that an Events dispatcher carries.
	/// </summary>
	public class GameEvent
	{
	}
}
