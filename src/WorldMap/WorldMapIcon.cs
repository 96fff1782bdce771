using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The icon of a dungeon placed on the world map.
	/// </summary>
	public class WorldMapIcon : MonoBehaviour
	{
	}
}
