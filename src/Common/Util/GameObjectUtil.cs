using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// GameObject helpers.
	/// </summary>
	public static class GameObjectUtil
	{
		/// <summary>
		/// Sets the active state of every given object; null entries are skipped.
		/// </summary>
		public static void SetActive(bool state, params GameObject[] objects)
		{
			foreach (GameObject go in objects)
			{
				if (go != null)
					go.SetActive(state);
			}
		}

		/// <summary>
		/// Resets a newly parented object to its parent's origin, rotation and scale.
		/// </summary>
		public static void InitializeObject(GameObject go)
		{
			InitializeObject(go.transform);
		}

		public static void InitializeObject(Transform t)
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		/// <summary>
		/// Destroys every child of the object.
		/// </summary>
		public static void DestroyChildren(GameObject go)
		{
			for (int i = go.transform.childCount - 1; i >= 0; i--)
				NGUITools.Destroy(go.transform.GetChild(i).gameObject);
		}

		/// <summary>
		/// Moves every child of one object under another, keeping their world placement.
		/// </summary>
		public static void reparentChildren(GameObject from, GameObject to)
		{
			for (int i = from.transform.childCount - 1; i >= 0; i--)
				from.transform.GetChild(i).parent = to.transform;
		}

		/// <summary>
		/// Turns the transform towards the direction, at most degreesPerSecond this frame.
		/// </summary>
		public static void LookAtCurrentRotation(Transform t, Vector3 direction, float degreesPerSecond)
		{
			if (direction == Vector3.zero)
				return;
			t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(direction), degreesPerSecond * Time.deltaTime);
		}

		/// <summary>
		/// Whether the object's position is inside the camera's view.
		/// </summary>
		public static bool GameObjectIsVisible(GameObject go, Camera camera)
		{
			Vector3 p = camera.WorldToViewportPoint(go.transform.position);
			return p.z > 0f && p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f;
		}
	}
}
