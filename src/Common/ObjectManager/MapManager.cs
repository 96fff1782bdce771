namespace Common.ObjectManager
{
	/// <summary>
	/// The data of the map played. The sound manager asks for an empty one at its start, so sounds
	/// that look at the map find one that announces no monsters.
	/// </summary>
	public class MapManager
	{
		public bool HasMapData { get; private set; }

		public void MakeDummyMapData()
		{
			HasMapData = true;
		}
	}
}
