/*
 * Runs a wave-based arena: waves are loaded by id on awake, and each round shows a wave banner,
 * refills the player, then after 4 seconds spawns that wave's monsters at random spawn points with
 * scaled health and damage. OnUpdate watches the spawned list; once MonsterDied has emptied it,
 * the wave counter advances, difficulty rises and either the next wave or the trip back to the
 * village is scheduled. A player death also schedules that trip. Wave holds per-monster-id counts,
 * merged on Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.Core;
using Game.UI.HUDElements;
using Game.Common.Util;
using Game.Common;
using Game.Common.UI;
using Game.Arena;

namespace Game.Arena
{
    public class ArenaMaster : GameManagerBase
    {
        static float bonusHealthMultiplier;
        static float bonusManaMultiplier;
        static float bonusDamageInMultiplier;
        static float bonusDamageOutMultiplier;
        /// <summary>
        /// waveCounter counts cleared waves and doubles as the key of the wave to spawn next, so
        /// wave ids must run 0, 1, 2 and so on.
        /// </summary>
        int waveCounter = 0;
        /// <summary>
        /// hadSpawnedWave stays false during the 4-second delays so an empty list is not taken for
        /// a cleared wave before monsters exist.
        /// </summary>
        bool hadSpawnedWave = false;
        float monsterHealthMultiplier;
        float monsterDamageMultiplier;
        Dictionary<int, Wave> waves = new Dictionary<int, Wave>();
        /// <summary>
        /// Monsters leave this list only through MonsterDied; the wave counts as cleared when it is
        /// empty.
        /// </summary>
        List<GameObject> spawnedMonsters = new List<GameObject>();
        #region Initiation

        protected override void OnAwake(GameObject camera)
        {
            // Waves come only from the current dungeon's arena data; otherwise the dictionary
            // stays empty.
            if (ObjectManager.OM.dungeonRegistry.isInDungeon())
            {
                BuildWaves(ObjectManager.OM.dungeonRegistry.currentDungeon.arenaWaves);
            }
            GameObject arenaSpawnpoint = GameObject.FindGameObjectWithTag("PlayerSpawnPointArena");
            SpawnPlayerAt(ObjectManager.OM.currentCharacter.gemID, arenaSpawnpoint);
        }
        private void Start()
        {
            LoadingScreen.SetVisible(false);
            Resume();
            DeathNotification.SetParent(this);
            // The first wave uses a flat 2x on health and damage.
            monsterHealthMultiplier = 2f;
            monsterDamageMultiplier = 2f;

            SpawnWave();
        }
        
        protected override void OnUpdate()
        {
            if (hadSpawnedWave) // Check for enemies if a wave is spawned
            {
                if (spawnedMonsters.Count == 0) // If all enemies are dead
                {
                    // Clearing the flag first stops later frames from counting this clear again
                    // while the next spawn is pending.
                    hadSpawnedWave = false;
                    waveCounter++;
                    // If wave was cleared, difficulty is scaled up
                    monsterHealthMultiplier = 2f * Mathf.Pow(1.1f, 1 + waveCounter);
                    monsterDamageMultiplier = 2f * Mathf.Pow(1.1f, 1 + waveCounter);
                    // With three waves, the third clear makes waveCounter 3, which is not below 3,
                    // so the game ends.
                    if (waveCounter < waves.Count) // If all waves are not passed
                    {
                        DisplayOverlay("WAVE CLEARED");
                        Invoker.Invoke(SpawnWave, 4f);
                    }
                    else // All waves are defeated
                    {
                        DisplayOverlay("GAME CLEARED");
                        Invoker.Invoke(ToVillage, 4f); // Display message and travel to village
                    }
                }
            }
            if (!this.GetPlayer().IsAlive()) // If player died
            {
                DisplayOverlay("YOU ARE DEAD");
                Invoker.Invoke(ToVillage, 4f); // Display message and travel to village
                gameObject.SetActive(false);
            }
        }
        #endregion
        #region Waves
        // Build waves with dictionary.
        void BuildWaves(Wave[] waveArray) {
            // Keys are the wave ids; a duplicate id makes Dictionary.Add throw.
            foreach (Wave wave in waveArray)
            {
                waves.Add(wave.id, wave);
            }
        }
        // Initiate spawn monster corutine. Refill player's health and display info message
        void SpawnWave()
        {
            DisplayOverlay(string.Format("WAVE {0}", waveCounter + 1)); // Displays "Wave 1". Adds 1 because counter is only number of wave cleared
            this.GetPlayer().RefillHealthAndMana();
            // The refill happens as the banner shows, 4 seconds before monsters appear.
            Invoker.Invoke(SpawnMonsters, 4f);
        }
        #endregion
        #region travel
        void ToVillage() 
        {
            // Travel happens only inside a dungeon, via that dungeon's linked travel object.
            if (ObjectManager.OM.dungeonRegistry.isInDungeon())
            {
                ObjectManager.OM.dungeonRegistry.currentDungeon.linkedTravelObject.GoToDestination();
            }
        }
        #endregion
        #region Monsters
        // Spawn monsters on spawnpoints. Monster amounts are according to given wave.
        void SpawnMonsters()
        {
            // Set before spawning; a wave with no monsters is treated as cleared on the next
            // update.
            hadSpawnedWave = true;
            MonsterSpawnPoint[] spawnpoints = GameObject.FindObjectsOfType<MonsterSpawnPoint>();
            // Looks up the wave whose id equals the number of cleared waves.
            Dictionary<int, int> monsters = waves[waveCounter].GetIdAndAmount();
            foreach(KeyValuePair<int, int> monster in monsters)
            {
                for(int i = 0; i < monster.Value; i++)
                {
                    // Spawn points are picked independently per monster, so several monsters can
                    // share a point.
                    MonsterSpawnPoint spawnpoint = RandomUtil.GetRandomItemFromList<MonsterSpawnPoint>(spawnpoints);
                    SpawnMonster(monster.Key, spawnpoint.transform);
                }
            }

            DisplayOverlay("FIGHT!");
        }
        // Displays ultimate type overlay on screen with given text
        void DisplayOverlay(string text) 
        {
            // Every arena message reuses the UltimateCharged overlay style.
            TextOverlayUltimate overlay = (TextOverlayUltimate)TextOverlayBase.CreateOverlay(TextOverlayType.UltimateCharged, text, true);
            overlay.stayDuration = 2.5f;
        }
        // Method creates certain type of monster at given spawpoint transform
        void SpawnMonster(int id, Transform spawnPoint)
        {
            // Each monster is taken from the monster cache by id, moved to the spawn point and
            // given a DeathNotification.
            GameObject monster = (GameObject)ObjectManager.OM.masterCache.monsterCache.GetMonsterAtIndex(id);
            monster.transform.position = spawnPoint.position;
            monster.GetComponent<Game.NPC.NPCModelInfo>().AttachNavMeshAgentAndDestroy();
            DeathNotification notif = monster.AddComponent<DeathNotification>();
            NPCCombatController combatController = monster.GetComponent<Game.Core.NPCCombatController>();
            // Stats are multiplied by the current factors and rounded, e.g. 100 max hitpoints at
            // 2.42 become 242; current hitpoints are scaled the same way so their ratio to the
            // maximum is kept.
            combatController.DamageOutMultiplier = Mathf.RoundToInt(combatController.DamageOutMultiplier * monsterDamageMultiplier);
            combatController.MaxHitpoints = Mathf.RoundToInt(combatController.MaxHitpoints * monsterHealthMultiplier);
            combatController.Hitpoints = Mathf.RoundToInt(combatController.Hitpoints * monsterHealthMultiplier);
            spawnedMonsters.Add(monster);
        }

        public void MonsterDied(GameObject go)
        {
            // Removes the given monster; an object not in the list leaves it unchanged.
            bool removalWasSuccessful = spawnedMonsters.Remove(go);
        }
        #endregion
        #region Not useful
        /// <summary>
        /// Builds ten hard-coded waves, ids 0 to 9, replacing any loaded waves; each reuses the
        /// same monster ids with growing counts.
        /// </summary>
        void CreateFakeWaves() { // Creates fake wave data to dictionary
            waves = new Dictionary<int, Wave>();
            Wave w = new Wave();
            w.id = 0;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 5);
            w.Add(6, 3);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 1;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 5);
            w.Add(6, 3);
            w.Add(16, 1);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 2;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 5);
            w.Add(6, 3);
            w.Add(16, 1);
            w.Add(8, 2);
            w.Add(10, 2);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 3;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 3);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 2);
            w.Add(10, 2);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 4;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 3);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 2);
            w.Add(10, 2);
            w.Add(9, 1);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 5;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 3);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 2);
            w.Add(10, 2);
            w.Add(9, 2);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 6;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 3);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 2);
            w.Add(10, 2);
            w.Add(9, 3);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 7;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 3);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 3);
            w.Add(10, 2);
            w.Add(9, 3);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 8;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 4);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 3);
            w.Add(10, 2);
            w.Add(9, 3);
            waves.Add(w.id, w);
            w = new Wave();
            w.id = 9;
            w.gold_reward = 500;
            w.Add(5, 5);
            w.Add(7, 4);
            w.Add(6, 3);
            w.Add(16, 2);
            w.Add(8, 3);
            w.Add(10, 2);
            w.Add(9, 3);
            w.Add(12, 1);
            waves.Add(w.id, w);
            
        }
        #endregion
    }
    /// <summary>
    /// Serializable lets Unity store a wave's id, gold reward and monster entries.
    /// </summary>
    [Serializable]
    public class Wave 
    {
        public int id;
        public int gold_reward;
        public List<MonsterEntry> monsters = new List<MonsterEntry>();
        /// <summary>
        /// Flattens entries into id-to-amount; two entries with the same id make Dictionary.Add
        /// throw, which Add below avoids by merging.
        /// </summary>
        public Dictionary<int, int> GetIdAndAmount() 
        {
            Dictionary<int, int> monsters = new Dictionary<int, int>();
            foreach(MonsterEntry monster in this.monsters)
            {
                monsters.Add(monster.id, monster.amount);
            }
            return monsters;
        }
        /// <summary>
        /// Adding an id already present adds to its amount, e.g. Add(5, 5) then Add(5, 2) leaves
        /// one entry with 7.
        /// </summary>
        public void Add(int id, int amount) 
        {
            foreach (MonsterEntry monster in monsters)
            {
                if (monster.id == id)
                {
                    monster.amount += amount;
                    return;
                }
            }
            MonsterEntry me = new MonsterEntry();
            me.id = id;
            me.amount = amount;
            monsters.Add(me);
        }
    }

    /// <summary>
    /// Empty marker; SpawnMonsters finds every instance in the scene to choose spawn positions.
    /// </summary>
    public class MonsterSpawnPoint : MonoBehaviour { }
}
