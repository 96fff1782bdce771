/*
 * Spawns one prefab picked at random from the list as a child at this object's local origin with
 * no rotation, and spawns nothing when the list is empty.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class RandomPrefabSpawn : MonoBehaviour
    {
        public GameObject[] prefabs;

        // Use this for initialization
        void Start ()
        {
            if (prefabs.Length > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, prefabs.Length);
                GameObject prefab = prefabs[randomIndex];

                GameObject instantiation = (GameObject)Instantiate(prefab);
                instantiation.transform.parent = transform;
                instantiation.transform.localPosition = Vector3.zero;
                instantiation.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
