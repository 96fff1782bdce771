using System.Collections.Generic;
using Game.NPC;
using UnityEngine;

namespace Game.Arena
{
    /// <summary>
    /// One wave's enemy spawns in the arena: it spawns their monsters and tracks them until they
    /// are all defeated.
    /// </summary>
    public class ArenaWavePattern : MonoBehaviour
    {
        private List<GameObject> monsters = new List<GameObject>();

        /// <summary>Set once the monsters are spawned: until then the wave is not over.</summary>
        private bool spawned;

        /// <summary>
        /// Spawns the monster of each spawn below the pattern; each reports its death back through
        /// a DeathNotification.
        /// </summary>
        public void Spawn()
        {
            foreach (EnemySpawn spawn in GetComponentsInChildren<EnemySpawn>())
            {
                GameObject monster = spawn.TriggerSpawn().gameObject;
                monster.AddComponent<DeathNotification>();
                monsters.Add(monster);
            }
            spawned = true;
        }

        public void MonsterDied(GameObject monster)
        {
            monsters.Remove(monster);
        }

        public bool AllMonstersDefeated()
        {
            return spawned && monsters.Count == 0;
        }

        /// <summary>
        /// Removes the monsters still standing.
        /// </summary>
        public void Clear()
        {
            foreach (GameObject monster in monsters)
            {
                Destroy(monster);
            }
            monsters.Clear();
        }
    }
}
