using UnityEngine;

/// <summary>
/// Spawns random prefabs at random child points and removes each point it uses.
/// </summary>
public class PickupSpawn : MonoBehaviour
{
	public GameObject[] prefabs;

	// Use this for initialization
	void Start ()
	{
		//any number of spawns
		int spawnAmount = Random.Range(0, this.transform.childCount);

		for (int i = spawnAmount; i > 0; i--) {
			SpawnPickup();
		}
	}
	
	private void SpawnPickup()
	{
		int randomSpawn = Random.Range(0, this.transform.childCount);

		Transform spawnpoint = this.transform.GetChild(randomSpawn);

		int randomFab = Random.Range(0, prefabs.Length);
		GameObject prefab = prefabs[randomFab];

		//create new and off this spawn point
		Object.Instantiate(prefab, spawnpoint.position, spawnpoint.rotation);

		spawnpoint.parent = null;
		Object.Destroy (spawnpoint.gameObject);
	}
}
