/*
 * Runs one wave of enemies built from the EnemySpawn components under this object. Start collects
 * those spawns, disables the component and may clone extra spawns according to the current
 * dungeon's enemy info. Trigger then spawns every NPC with staggered delays and hooks their damage
 * and death callbacks. The base class counts deaths and reports a cleared wave. EnemyWave can also
 * start the next wave early, at most once, when too few enemies remain alive, group health falls
 * under a fraction, or a time limit passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using Game.Core;
using UnityEngine;
using Logger = Common.Util.Logger;

namespace Game.NPC
{
    [System.Serializable]
    public class TriggerNextWaveCondition
    {
        public bool use;
        public float value;
    }

    public abstract class EnemyWaveBase : MonoBehaviour
    {
        public delegate void TriggerNextWaveDelegate(bool stopIfNextWaveIsSkipped = false);
        public TriggerNextWaveDelegate onTriggerNextWave;
        public Action onWaveCleared;
        public float delayBetweenSpawns;

        protected System.Collections.Generic.List<EnemySpawn> spawns;
        protected System.Collections.Generic.List<NPCCombatController> activeControllers;
        public System.Collections.Generic.List<NPCCombatController> NpcControllers { get { return activeControllers; } }
        protected int totalEnemyCount;
        protected int deadEnemyCount;
        protected float totalMaxHealth;
        protected float waveStartTime;

        public bool[] includedInDifficulties;
        
        protected virtual void OnDied(CombatController obj)
        {
            deadEnemyCount++;

            if (AllEnemiesDead())
            {
                if (onWaveCleared != null)
                    onWaveCleared();
                DisableWave();
            }
        }

        protected abstract void OnDamageTaken(CombatController obj);

        /// <summary>
        /// Disabled until Trigger so the derived Update does not measure time before the wave has
        /// begun.
        /// </summary>
        protected void Start()
        {
            this.enabled = false;
            this.spawns = GetComponentsInChildren<EnemySpawn>().ToList();
            AddAddtionalEnemies();
        }

        /// <summary>
        /// Adds extra spawns only in a dungeon whose enemy info has chances and whose spawn count
        /// lies within its min and max thresholds. It rolls how many extra spawns to add, then
        /// clones existing spawn points of the chosen monster types.
        /// </summary>
        public void AddAddtionalEnemies ()
        {
            var currentActivity = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity;

            if (currentActivity.HasDungeon())
            {
                var enemyInfo = currentActivity.mDungeon.GetEnemyInfo();
                if (enemyInfo.additionalEnemyChances == null || enemyInfo.additionalEnemyChances.Length == 0)
                {
                    Logger.Log("AddAddtionalEnemies - " + spawns.Count + " enemies are added to " + this + " in " + transform.parent, LoggerCategory.ADDITIONAL_ENEMIES);
                    return;
                }

                if (enemyInfo.minThresholdAddEnemies > spawns.Count)
                {
                    Logger.Log("AddAddtionalEnemies - Not enough spawns: " + spawns.Count + " enemies are added to " + this + " in " + transform.parent, LoggerCategory.ADDITIONAL_ENEMIES);
                    return;
                }
                if (enemyInfo.maxThresholdAddEnemies < spawns.Count)
                {
                    Logger.Log("AddAddtionalEnemies - Too many spawns: " + spawns.Count + " enemies are added to " + this + " in " + transform.parent, LoggerCategory.ADDITIONAL_ENEMIES);
                    return;
                }

                uint extraSpawns = 0u;

                foreach (float chance in enemyInfo.additionalEnemyChances)
                {
                    // Each chance adds its whole part for certain and its fractional part as a
                    // random roll. For example, 1.3 gives one extra spawn plus a 30% chance of a
                    // second.
                    uint wholeSpawns = (uint)Mathf.Floor(chance);
                    extraSpawns += wholeSpawns;
                    float rest = chance - wholeSpawns;
                    if (UnityEngine.Random.Range(0f, 1f) < rest) extraSpawns++;
                }

                if (extraSpawns <= 0u)
                {
                    return;
                }

                List<EnemySpawn> addableSpawns = new List<EnemySpawn>();
                System.Collections.Generic.HashSet<string> spawnIds = new System.Collections.Generic.HashSet<string>();
                // Only spawns whose NPC has a positive chance can be cloned; spawnIds holds each
                // such NPC name once.
                foreach (EnemySpawn s in spawns)
                {
                    if (enemyInfo.getChance(s.NPCToSpawn) > 0)
                    {
                        spawnIds.Add(s.NPCToSpawn);
                        addableSpawns.Add(s);
                    }
                }

                int n = spawnIds.Count;
                if (n == 0)
                {
                    Logger.Log("AddAddtionalEnemies - No NPC's are what they're supposed to be: " + this + " in " + transform.parent, LoggerCategory.ADDITIONAL_ENEMIES);
                    return;
                }

                int startIndex = 0;

                while (extraSpawns > 0u)
                {
                    string whichMonster = enemyInfo.getWhichMonster(spawnIds);

                    // startIndex persists across picks, so the search resumes after the last
                    // visited spawn and clones spread round-robin among spawns of the same
                    // monster. If no addable spawn matches the pick, nothing is added, but the
                    // extra spawn is still used up.
                    for (int i = 0; i < addableSpawns.Count; i++)
                    {
                        EnemySpawn es = addableSpawns[startIndex];

                        startIndex++;
                        if (startIndex >= addableSpawns.Count) startIndex = 0;

                        if (whichMonster != es.NPCToSpawn) continue;

                        Vector3 r = es.transform.position;
                        Vector2 rand = UnityEngine.Random.insideUnitCircle.normalized;
                        UnityEngine.NavMeshHit hit;
                        // Tries a point 3 units away in a random horizontal direction, snapped to
                        // the navmesh within 5 units on area mask 1. When sampling fails, the
                        // clone stands exactly on the original spawn.
                        if (UnityEngine.NavMesh.SamplePosition(es.transform.position + new Vector3(rand.x, 0, rand.y) * 3f, out hit, 5f, 1))
                        {
                            r = hit.position;
                        }

                        // The clone copies the whole spawn object, including its EnemySpawn, which
                        // instantiates its own NPC in its Start. It is added to spawns so that
                        // Trigger spawns it too.
                        GameObject newSpawn = (GameObject)GameObject.Instantiate(es.gameObject, r, es.transform.rotation);
                        GameObject newObject = newSpawn.gameObject;
                        newObject.transform.parent = es.transform.parent;

                        spawns.Add(newObject.GetComponent<EnemySpawn>());

                        Logger.Log("AddAddtionalEnemies - Added extra spawn " + es + " (" + es.NPCToSpawn + ") to " + this + " in " + transform.parent, LoggerCategory.ADDITIONAL_ENEMIES);
                        break;
                    }

                    extraSpawns--;
                }
            }
        }

        protected abstract void DisableWave();
        

        /// <summary>
        /// Must run after Start has filled spawns. Spawn i is delayed by delayBetweenSpawns times
        /// i, so 0.5 gives 0, 0.5 and 1.0 for three spawns. Assigning the callbacks replaces any
        /// the controller already had.
        /// </summary>
        public void Trigger()
        {
            this.enabled = true;
            activeControllers = new System.Collections.Generic.List<NPCCombatController>();
            for (int i = 0; i < spawns.Count; i++)
            {
                NPCCombatController controller = spawns[i].TriggerSpawn(delayBetweenSpawns * i);
                controller.onDamageTaken = this.OnDamageTaken;
                controller.onDied = this.OnDied;
                activeControllers.Add(controller);
                totalMaxHealth += controller.MaxHitpoints;
            }
            // The count includes the extra spawns, so AllEnemiesDead compares against every
            // triggered NPC.
            totalEnemyCount = activeControllers.Count;
            this.waveStartTime = UnityEngine.Time.time;
        }

        /// <summary>
        /// Returns current health as a fraction of the maximum health summed in Trigger, so 300
        /// left of 1000 gives 0.3. Null or destroyed controllers count as zero.
        /// </summary>
        protected float GetGroupHealth()
        {
            float result = 0;
            foreach (NPCCombatController controller in activeControllers)
            {
                if (controller != null)
                {
                    result += controller.Hitpoints;
                }
            }
            return result / totalMaxHealth;
        }

        protected abstract void TriggerNextWave();

        /// <summary>
        /// Exact equality: the wave counts as cleared only when deaths match the triggered total.
        /// </summary>
        protected bool AllEnemiesDead()
        {
            return (deadEnemyCount == totalEnemyCount);
        }
    }

    public class EnemyWave : EnemyWaveBase
    {
        public TriggerNextWaveCondition percentOfEnemiesAlive;
        public TriggerNextWaveCondition percentOfWaveHealth;
        public TriggerNextWaveCondition timeSinceWaveStarted;
        private bool nextWaveTriggered;

        /// <summary>
        /// Once the time limit passes, the next wave starts and DisableWave may stop this Update.
        /// If the component stays enabled, later frames call TriggerNextWave again, which does
        /// nothing after the first time.
        /// </summary>
        protected void Update()
        {
            if (timeSinceWaveStarted.use)
            {
                if ((Time.time - waveStartTime) >= timeSinceWaveStarted.value)
                {
                    this.TriggerNextWave();
                    this.DisableWave();
                }
            }
        }

        protected override void OnDamageTaken(CombatController obj)
        {
            if (percentOfWaveHealth.use)
            {
                // value is a fraction of the wave's total health, so 0.5 starts the next wave once
                // the group drops below half.
                if (GetGroupHealth() < percentOfWaveHealth.value)
                {
                    this.TriggerNextWave();
                }
            }
        }

        /// <summary>
        /// Repeats the base death handling but checks the alive-fraction condition first, so the
        /// next wave can start before the cleared callback fires.
        /// </summary>
        protected override void OnDied(CombatController obj)
        {
            deadEnemyCount++;

            if (percentOfEnemiesAlive.use)
            {
                if (BelowGroupAliveCondition())
                {
                    TriggerNextWave();
                }
            }

            if (AllEnemiesDead())
            {
                if (onWaveCleared != null)
                    onWaveCleared();
                DisableWave();
            }
        }

        protected bool BelowGroupAliveCondition()
        {
            // Fraction still alive: 3 of 4 dead gives 0.25, which meets any value of 0.25 or more.
            float threshold = 1f - ((float)deadEnemyCount / (float)totalEnemyCount);
            if (threshold <= percentOfEnemiesAlive.value)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The next wave starts at most once. With no listener attached the flag stays false, so a
        /// later call can still fire after one is added.
        /// </summary>
        protected override void TriggerNextWave()
        {
            if (onTriggerNextWave != null)
            {
                if (!nextWaveTriggered)
                {
                    onTriggerNextWave.Invoke();
                    nextWaveTriggered = true;
                }
            }
        }

        /// <summary>
        /// If the next wave was already started, the component keeps running while enemies remain;
        /// otherwise it stops.
        /// </summary>
        protected override void DisableWave()
        {
            if (nextWaveTriggered)
            {
                this.enabled = !AllEnemiesDead();
            }
            else
            {
                this.enabled = false;
            }
        }
    }
}
