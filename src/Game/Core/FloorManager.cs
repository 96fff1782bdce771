namespace Game.Core
{
	/// <summary>
	/// The dungeon floor being played: its controller while one is loaded, null between floors
	/// and outside dungeons.
	/// </summary>
	public class FloorManager
	{
		public FloorController FloorController { get; set; }
	}
}
