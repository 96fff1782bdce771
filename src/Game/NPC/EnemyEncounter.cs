/*
 * Runs a combat encounter as a queue of waves. Start collects the waves, counts those required at
 * the dungeon difficulty, registers non-optional encounters with EnemyEncounterManager and sets
 * the barriers. When the player enters the trigger, the first included wave starts and the
 * barriers close. Each wave calls back to start the next one and to report being cleared. Once the
 * required count is reached, the encounter is marked finished, its barriers open and
 * onEncounterFinished fires, which the manager uses to drop it.
 */
using System.Collections.Generic;

using Common.Util;
using Common.Dungeon;

using Game.Gameplay;
using Game.Audio;

using UnityEngine;
using UnityEngine.Serialization;

namespace Game.NPC {
    public class EnemyEncounter : MonoBehaviour{
        // Callback delegate for encounters
        public delegate void EncounterEvent(EnemyEncounter e);
        // Events
        public EncounterEvent onEncounterStarted;
        /// <summary>
        /// EnemyEncounterManager.Register subscribes to this. It is raised once the required waves
        /// are cleared, or on entry when no wave is required.
        /// </summary>
        public EncounterEvent onEncounterFinished;

        // Trigger collider that activates this encounter
        public Collider triggerCollider;
        [FormerlySerializedAs("keepUpBarriers")]
        public BehaviourStateObject[] entranceBarriers;
        [FormerlySerializedAs("barriers")]
        public BehaviourStateObject[] exitBarriers;
        // Encounters that need to be finished before triggering this encounter
        public EnemyEncounter[] mustFinishEncounters;
        // Indicates whether this encounter is finished
        public bool finished = false;

        // Queue of all spawns in this encounter
        private Queue<EnemyWaveBase> waveQueue;

        // Counts the currently finished spawns
        private int finishedSpawnCount = 0 ;
        /// <summary>
        /// The waves that count toward finishing; waves switched off for the current difficulty are
        /// left out.
        /// </summary>
        private int requiredFinishCount = 0;

        public bool optionalEncounter;

        
        /// <summary>
        /// Falls back to a collider on this object, so the manager can still locate the trigger.
        /// </summary>
        private void Awake() {
            if(triggerCollider == null) {
                triggerCollider = GetComponent<Collider>();
            }
        }

        // Crawl along all immediate children and add them to Queue if they're an enemy spawn
        private void Start() {
            // GetComponentsInChildren includes this object and all deeper descendants, in
            // hierarchy order, and that order is the order the waves run in.
            EnemyWaveBase[] massWaveBase = GetComponentsInChildren<EnemyWaveBase>();
            int difficulty = 0;
            if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null) {
                difficulty = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.difficulty;
            }
            requiredFinishCount = massWaveBase.Length;
            waveQueue = new Queue<EnemyWaveBase>();
            foreach (EnemyWaveBase e in massWaveBase) {
                waveQueue.Enqueue(e);
                // A wave is left out only if its flag array has an entry for this difficulty and
                // that entry is false; a shorter array counts as included. At difficulty 1, flags
                // {true,false} exclude the wave and {true} include it. TriggerNextWave applies the
                // same rule.
                if(e.includedInDifficulties.Length > difficulty) {
                    if(!e.includedInDifficulties[difficulty])
                        requiredFinishCount--;
                }
            }
            // Add enemy encounter to manager if it isn't e.g. challenge or boss
            if(!optionalEncounter) {
                // Optional encounters stay out of the manager, so they never hold back dungeon
                // completion.
                EnemyEncounterManager.GetInstance().Register(this);
            }
            
            // Keep barriers up
            SetBarriersOpened(entranceBarriers, true, true);
            SetBarriersOpened(exitBarriers, false, false);
        }

        // Triggers this encounter
        public void Trigger() {
            // Every wave is disabled and wired to this encounter before the first one is
            // triggered, so later waves start only through TriggerNextWave.
            foreach (EnemyWaveBase e in waveQueue) {
                e.onWaveCleared = OnWaveCleared;
                e.enabled = false;
                e.onTriggerNextWave = TriggerNextWave;
            }
            TriggerNextWave(false);

            if(onEncounterStarted != null) {
                onEncounterStarted(this);
            }
        }

        private void TriggerNextWave(bool stopIfNextWaveIsSkipped = false) {
            int difficulty = 0;
            if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null) {
                difficulty = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.difficulty;
            }
            while(waveQueue.Count > 0) {
                EnemyWaveBase wave = waveQueue.Dequeue();
                // Dequeues until an included wave is found, then triggers it. With
                // stopIfNextWaveIsSkipped, which boss waves pass, an excluded wave is still
                // removed from the queue, but the search ends there and no wave starts on that
                // call.
                if(wave.includedInDifficulties.Length < difficulty + 1 || wave.includedInDifficulties[difficulty]) {
                    wave.Trigger();
                    break;
                } else {
                    if(stopIfNextWaveIsSkipped) {
                        break;
                    }
                }
            }
        }
        
        // Collider hit event, player entered
        private void OnTriggerEnter(Collider other) {
            if(other.CompareTag("Player")) {
                if(CanTrigger()) {
                    Trigger();
                    // Disabling the collider stops the encounter from being triggered twice.
                    collider.enabled = false;
                    // Both barriers close, animated, to shut the player in.
                    SetBarriersOpened(entranceBarriers, false, false);
                    SetBarriersOpened(exitBarriers, false, false);
                    // With no required waves at this difficulty, the encounter is over at once.
                    if(requiredFinishCount == 0) {
                        finished = true;
                        SetBarriersOpened(entranceBarriers, true, false);
                        SetBarriersOpened(exitBarriers, true, false);
                        if(onEncounterFinished != null) {
                            onEncounterFinished(this);
                        }
                    }
                }
            }
        }

        // Checks all pre encounters and edge cases
        private bool CanTrigger() {
            // A null or empty list lets the encounter trigger at once.
            if(mustFinishEncounters != null) {
                foreach(EnemyEncounter e in mustFinishEncounters) {
                    if(!e.finished) {
                        return false;
                    }
                }
            }
            return true;
        }

        private void OnWaveCleared() {
            finishedSpawnCount++;

            // Encounter is over when all
            // spawns are finished
            if(finishedSpawnCount == requiredFinishCount) {

                finished = true;
                SetBarriersOpened(entranceBarriers, true, false);
                SetBarriersOpened(exitBarriers, true, false);
                if(onEncounterFinished != null) {
                    onEncounterFinished(this);
                }
                AudioSource source = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.UIEnemyEncounterEnds, Vector3.zero, SoundChannelType.UI, false, 1f);
            }
        }
        
         
        /// <summary>
        /// opened sets both the barrier state and whether its navmesh area is blocked. instant
        /// jumps the animation to its end and makes a navmesh barrier's color fully transparent.
        /// </summary>
        private void SetBarriersOpened(BehaviourStateObject[] objects, bool opened, bool instant = false) {
            if(objects != null) {
                foreach(BehaviourStateObject o in objects) {
                    if(o != null) {
                        NavMeshBarrier b = o.GetComponent<NavMeshBarrier>();
                        if(b != null) {
                            NavMeshBarrierManager.GetInstance().SetNavmeshBlocked(b, !opened);
                        }
                        o.ApplyState(opened ? Gameplay.BehaviourState.OPEN : BehaviourState.CLOSED);
                        if(instant) {
                            o.animation[o.animation.clip.name].time = o.animation[o.animation.clip.name].length;
                            if(b != null) {
                                Color col = b.barrierColor.color;
                                col.a = 0.0f;
                                b.barrierColor.ForceSetColor(col);
                            }
                        }
                    }
                }
            }
        }
    }
}
