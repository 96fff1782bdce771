using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of prefabs for reuse, so often shown objects (damage displays, effects)
/// need not be instantiated each time.
/// </summary>
public static class ObjectPool
{
	private static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();

	private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// Makes the prefab poolable and fills its pool up to the given number of inactive copies.
	/// </summary>
	public static void CreatePool(this GameObject prefab, int initialPoolSize)
	{
		List<GameObject> list;
		if (!pooled.TryGetValue(prefab, out list))
		{
			list = new List<GameObject>();
			pooled[prefab] = list;
		}
		list.RemoveAll(go => go == null);
		while (list.Count < initialPoolSize)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			go.SetActive(false);
			Object.DontDestroyOnLoad(go);
			prefabOf[go] = prefab;
			list.Add(go);
		}
	}

	/// <summary>
	/// A pooled copy of the prefab (a new one when the pool is empty), active at the place.
	/// </summary>
	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> list;
		GameObject go = null;
		if (pooled.TryGetValue(prefab, out list))
		{
			list.RemoveAll(o => o == null);
			if (list.Count > 0)
			{
				go = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
		}
		if (go == null)
		{
			go = (GameObject)Object.Instantiate(prefab);
			prefabOf[go] = prefab;
		}
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Puts a spawned copy back into its prefab's pool; an object of no pool is destroyed.
	/// </summary>
	public static void Recycle(this GameObject go)
	{
		GameObject prefab;
		if (!prefabOf.TryGetValue(go, out prefab) || !pooled.ContainsKey(prefab))
		{
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		pooled[prefab].Add(go);
	}
}
