namespace Game.Arena
{
	/// <summary>
	/// A point where the arena spawns its enemies.
	/// </summary>
	public class ArenaSpawnPoint
	{
	}
}
