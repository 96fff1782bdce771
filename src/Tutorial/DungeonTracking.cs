/*
 * Runs the tutorial tracking hook and then the floor-entered hook, once, when the component
 * starts.
 */
using UnityEngine;

namespace Tutorial
{
	public class DungeonTracking : MonoBehaviour
	{
		void Start()
		{
			this.CheckTutorialTrackings();
			this.FloorEnteredTracking();
		}

		void FloorEnteredTracking()
		{
		}

		void CheckTutorialTrackings()
		{
		}
	}
}
