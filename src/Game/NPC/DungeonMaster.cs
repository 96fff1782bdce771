using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.NPC {
    public class DungeonMaster {
        private float difficultyMultiplier = 1.0f;
        public DungeonMaster(Common.Dungeon.DungeonBlueprintEnemyInfo instance) {
            this.enemyInfo = instance;
        }

        /// <summary>
        /// Records the blueprint id of every EnemySpawn in the scene. The set keeps each id once,
        /// so repeated calls add no duplicates.
        /// </summary>
        public void RecordSpawnedNpcs(bool clearUpcomingAttacks = false) {
            EnemySpawn[] allSpawns = GameObject.FindObjectsOfType<EnemySpawn>();
            foreach(EnemySpawn spawn in allSpawns) {
                enemiesSpawned.Add(Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(spawn.NPCToSpawn).id);
            }
        }

        private Common.Dungeon.DungeonBlueprintEnemyInfo enemyInfo;
        private HashSet<int> enemiesSpawned = new HashSet<int>();

        public IEnumerator EnumerateSpawnedNpcs() {
            return EnumerateNpcIds(enemiesSpawned);
        }

        public static IEnumerator EnumerateNpcIds(HashSet<int> npcIds) {
            // Copies the set into a list, so ids added later don't change a running enumeration.
            return EnumerateNpcIds(new List<int>(npcIds));
        }

        /// <summary>
        /// Coroutine: waits for player stats, clears enemies, area effects and attacks around the
        /// player, then respawns the given wave and boss types.
        /// </summary>
        public static IEnumerator EnumerateNpcIds(List<int> spawns) {
            Vector3 position = Vector3.zero;

            //wait for player to be available
            while(Game.Gameplay.GUIController.OM.instance.playerStatManager == null) {
                yield return null;
            }

            // Every range check below uses the player's attack range.
            float range = Game.Gameplay.GUIController.OM.instance.playerStatManager.currentStat.passiveMods.attackRange;

            //destroy all old enemies
            List<GameObject> toDestroy = new List<GameObject>();
            HashSet<GameObject> enemies;
            // Live enemies in range are kept and have their breakables broken and navmesh barriers
            // reset; the rest go back to the pool. Position ends as the last kept enemy's
            // position, or zero if none is kept.
            if(Game.Gameplay.BattleController.OM.instance != null && (enemies = Game.Gameplay.BattleController.OM.instance.liveEnemies).Count > 0) {
                foreach(GameObject live in enemies) {
                    if(live.activeInHierarchy && Vector3.Distance(live.transform.position, Game.Gameplay.PlayerController.OM.instance.transform.position) <= range) {
                        position = live.transform.position;
                        foreach(Game.Gameplay.BreakableObject obj in live.GetComponentsInChildren<Game.Gameplay.BreakableObject>(true)) {
                            obj.BreakBarrier();
                        }
                        foreach(Game.Gameplay.NavMeshBarrier barrier in live.GetComponentsInChildren<Game.Gameplay.NavMeshBarrier>(true)) {
                            barrier.ResetNavmesh();
                        }
                    } else {
                        toDestroy.Add(live);
                    }
                }
                toDestroy.ForEach(a => Common.ObjectManager.ObjectManagerHub.Instance.poolCards.DestroyObject(a, true));
                toDestroy.Clear();
            }

            foreach(GameObject aoe in GameObject.FindGameObjectsWithTag("AreaOfEffect")) {
                if(Vector3.Distance(aoe.transform.position, Game.Gameplay.PlayerController.OM.instance.transform.position) <= range) {
                    toDestroy.Add(aoe);
                }
            }
            // Auto-destruct timers are stripped before each area effect goes back to the pool.
            toDestroy.ForEach(a => {
                DungeonMaster.DestroyTimer(a);
                Common.ObjectManager.ObjectManagerHub.Instance.poolCards.DestroyObject(a, true);
            });
            toDestroy.Clear();

            Game.Core.Attacks.BaseAttack[] attacks = GameObject.FindObjectsOfType<Game.Core.Attacks.BaseAttack>();
            foreach(Game.Core.Attacks.BaseAttack attack in attacks) {
                // Only non-enemy attacks near the player survive. Enemy attacks anywhere, and any
                // attack out of range, are destroyed.
                if(attack.lastOwner != Game.Core.Combat.CombatController.CombatSide.Enemy && Vector3.Distance(attack.transform.position, Game.Gameplay.PlayerController.OM.instance.transform.position) <= range) {
                    continue;
                }
                attack.DestroyAttack();
            }

            int newEnemies = 0;
            foreach(int enemyType in spawns) {
                NPCModelInfo info = Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(enemyType);
                // Only types flagged Wave or Boss are respawned, and all of them at the same
                // position.
                if((info.clone & Blueprint.Factory.BlueprintEnemyInfo.CloneGUI.Wave) > 0 || (info.clone & Blueprint.Factory.BlueprintEnemyInfo.CloneGUI.Boss) > 0) {
                    newEnemies++;
                    GameObject enemy = Game.Gameplay.BattleController.OM.instance.SpawnEnemy(info.key, position, true);
                }
            }
            

            // Only the first Player-tagged object that has children loses its auto-destruct
            // timers.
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
