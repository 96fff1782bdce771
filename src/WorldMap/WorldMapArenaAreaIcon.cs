using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The icon over the arena's area: it marks an arena the player has not yet seen.
	/// </summary>
	public class WorldMapArenaAreaIcon : MonoBehaviour
	{
		public GameObject newEventGO;

		public void NewEvent(bool isNew)
		{
			newEventGO.SetActive(isNew);
		}
	}
}
