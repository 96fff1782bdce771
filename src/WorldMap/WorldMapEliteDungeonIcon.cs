namespace WorldMap
{
	/// <summary>
	/// The world map's icon of an elite dungeon.
	/// </summary>
	public class WorldMapEliteDungeonIcon
	{
	}
}
