namespace WorldMap.UI
{
	/// <summary>
	/// The arena the arena's entry dialog is opened for.
	/// </summary>
	public class ArenaEnterUIData
	{
		public int arenaId;
	}
}
