/*
 * Builds enemy encounters from a dungeon's enemy table and resets the fighting area around the
 * player. A DungeonMaster holds the enemy info it was created with and a set of npc ids.
 * RecordSpawnedNpcs fills that set from the scene's EnemySpawn objects, and EnumerateSpawnedNpcs
 * passes it to the static EnumerateNpcIds coroutine. AddEncounter draws monsters into an Encounter
 * until its difficulty sum reaches the component's rating, then has the component spawn them.
 * EnumerateNpcIds waits for the player, keeps, resets or recycles enemies, area effects and
 * missiles by their distance to the player, then spawns wave and boss npcs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.NPC {
    public class DungeonMaster {
        /// <summary>
        /// Scales the target difficulty in AddEncounter; nothing in this class changes it from 1.
        /// </summary>
        private float difficultyMultiplier = 1.0f;
        public DungeonMaster(Common.Dungeon.DungeonBlueprintEnemyInfo instance) {
            this.enemyInfo = instance;
        }

        /// <summary>
        /// Adds the blueprint id of each EnemySpawn in the scene. The set stores an npc type once
        /// however many spawns use it, so it records types, not amounts.
        /// </summary>
        public void RecordSpawnedNpcs(bool clearUpcomingAttacks = false) {
            EnemySpawn[] allSpawns = GameObject.FindObjectsOfType<EnemySpawn>();
            foreach(EnemySpawn spawn in allSpawns) {
                enemiesSpawned.Add(Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(spawn.NPCToSpawn).id);
            }
        }

        private Common.Dungeon.DungeonBlueprintEnemyInfo enemyInfo;
        private HashSet<int> enemiesSpawned = new HashSet<int>();

        /// <summary>
        /// Fills the encounter with monsters of the dungeon's enemy table, picked by their
        /// chances, up to its difficulty rating, and has it spawn them.
        /// </summary>
        public void AddEncounter(EncounterComponent component) {
            Encounter encounter = new Encounter();
            // Example: rating 50, multiplier 1, each picked monster of difficulty 20: the sums go
            // 20, 40, 60, so three monsters are added and the loop stops because 60 is not below
            // 50. An empty chance table adds none, and an empty encounter is spawned.
            while(enemyInfo.monsterChances.Count > 0 && encounter.GetDifficultySum() < component.difficultyRating * difficultyMultiplier) {
                NPCInfo info = (NPCInfo)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(enemyInfo.getWhichMonster(enemyInfo.monsterChances.Keys));
                encounter.AddCount(info.id, info.CalculateDifficulty());
            }
            component.Spawn(encounter);
        }

        public IEnumerator EnumerateSpawnedNpcs() {
            return EnumerateNpcIds(enemiesSpawned);
        }

        public static IEnumerator EnumerateNpcIds(HashSet<int> npcIds) {
            // Copies the set into a list, so the coroutine iterates a snapshot rather than the
            // live set.
            return EnumerateNpcIds(new List<int>(npcIds));
        }

        public static IEnumerator EnumerateNpcIds(List<int> spawns) {
            Vector3 position = Vector3.zero;

            //wait for player to be available
            while(Common.ObjectManager.ObjectManagerHub.Instance.CombatStatus.mPlayer == null) {
                yield return null;
            }

            Common.ObjectManager.Character player = Common.ObjectManager.ObjectManagerHub.Instance.CombatStatus.mPlayer;
            // The current attack's damage range is the radius for every distance test below.
            float range = player.CombatController.CurrentAttack.damageRange;

            //destroy all old enemies
            List<GameObject> toDestroy = new List<GameObject>();
            List<Transform> enemies = new List<Transform>();
            if(Game.AI.AIManager.GetInstance() != null) {
                Game.AI.AIManager.GetInstance().GetEnemiesInPlayerRange(float.PositiveInfinity, enemies);
            }
            // Active enemies within range stay: their breakables take damage and their navmesh
            // barriers reset, and the last one seen sets the spawn position. Inactive or
            // out-of-range enemies are recycled.
            if(enemies.Count > 0) {
                foreach(GameObject live in enemies.ConvertAll(e => e.gameObject)) {
                    if(live.activeInHierarchy && Vector3.Distance(live.transform.position, player.mObject.transform.position) <= range) {
                        position = live.transform.position;
                        foreach(Game.Gameplay.BreakableObject obj in live.GetComponentsInChildren<Game.Gameplay.BreakableObject>(true)) {
                            obj.TakeDamage(null);
                        }
                        foreach(Game.Gameplay.NavMeshBarrier barrier in live.GetComponentsInChildren<Game.Gameplay.NavMeshBarrier>(true)) {
                            barrier.ResetNavmesh();
                        }
                    } else {
                        toDestroy.Add(live);
                    }
                }
                toDestroy.ForEach(a => a.Recycle());
                toDestroy.Clear();
            }

            // Area effects within range have their AutoDestruct timers removed and are then
            // recycled.
            foreach(GameObject aoe in GameObject.FindGameObjectsWithTag("AreaOfEffect")) {
                if(Vector3.Distance(aoe.transform.position, player.mObject.transform.position) <= range) {
                    toDestroy.Add(aoe);
                }
            }
            toDestroy.ForEach(a => {
                DungeonMaster.DestroyTimer(a);
                a.Recycle();
            });
            toDestroy.Clear();

            Game.Gameplay.Missile[] attacks = GameObject.FindObjectsOfType<Game.Gameplay.Missile>();
            foreach(Game.Gameplay.Missile attack in attacks) {
                // A missile is kept only when it is in range and was not last owned by an enemy;
                // enemy missiles and any beyond range are recycled.
                if(attack.lastOwner != Common.Util.Constants.ENEMY_TAG && Vector3.Distance(attack.transform.position, player.mObject.transform.position) <= range) {
                    continue;
                }
                attack.gameObject.Recycle();
            }

            int newEnemies = 0;
            foreach(int enemyType in spawns) {
                NPCInfo info = (NPCInfo)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(enemyType);
                // Only npcs flagged as wave or boss clones are spawned, all at one position: that
                // of the last in-range enemy, or the world origin when there was none.
                if((info.clone & NPCInfo.CloneGUI.Wave) > 0 || (info.clone & NPCInfo.CloneGUI.Boss) > 0) {
                    newEnemies++;
                    GameObject enemy = (GameObject)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(info.idString);
                    enemy.transform.position = position;
                    enemy.GetComponent<NPCModelInfo>().AttachNavMeshAgentAndDestroy();
                }
            }
            

            // Removes the AutoDestruct timers under the first Player-tagged object that has
            // children, then stops searching.
            foreach(GameObject film in GameObject.FindGameObjectsWithTag("Player")) {
                if(film.transform.childCount > 0) {
                    AutoDestruct[] auto = film.GetComponentsInChildren<AutoDestruct>(true);
                    foreach (AutoDestruct a in auto)
                    {
                        GameObject.Destroy(a);
                    }
                    break;
                }
            }
        }

        private static void DestroyTimer(GameObject parent) {
            AutoDestruct[] auto = parent.GetComponentsInChildren<AutoDestruct>(true);
            foreach(AutoDestruct a in auto) {
                GameObject.Destroy(a);
            }
        }
    }
}
