/*
 * Three revive event values: Retry is 0 and the default, GoToWorldmap is 1 and Back is 2.
 */
namespace Game.UI
{
	public enum EliteDungeonReviveEventType
	{
		Retry,
		GoToWorldmap,
		Back
	}
}
