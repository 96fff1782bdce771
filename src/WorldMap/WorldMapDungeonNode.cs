using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// A dungeon's node on the world map, placed on a CV of the map's BSpline.
	/// </summary>
	public class WorldMapDungeonNode : MonoBehaviour
	{
		public int dungeonId;
	}
}
