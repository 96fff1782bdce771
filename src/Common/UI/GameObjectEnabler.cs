using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// Switches a set of objects on and off together (a panel with its buttons).
	/// </summary>
	public class GameObjectEnabler : MonoBehaviour
	{
		public GameObject[] objects = new GameObject[0];

		public bool enabledState;

		/// <summary>
		/// Flips the state and gives it to every object.
		/// </summary>
		public void Toggle()
		{
			enabledState = !enabledState;
			foreach (GameObject go in objects)
			{
				if (go != null)
					go.SetActive(enabledState);
			}
		}
	}
}
