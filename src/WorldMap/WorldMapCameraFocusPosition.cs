using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// A place on the world map that the camera focuses on: the camera moves to cameraTarget.
	/// </summary>
	public class WorldMapCameraFocusPosition : MonoBehaviour
	{
		public Transform cameraTarget;
	}
}
