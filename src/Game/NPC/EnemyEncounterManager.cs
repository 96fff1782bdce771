/*
 * Keeps one shared list of the unfinished non-optional encounters, sorted by object name.
 * Encounters register from their Start and are removed by their own finish event. When the last
 * one is removed, the current dungeon records a high score. GetFirstEncounterPosition gives the
 * world center of the trigger of the first entry in name order.
 */
using System.Collections.Generic;
using Game.Gameplay;
using UnityEngine;

namespace Game.NPC {
    public class EnemyEncounterManager {
        // Holds a sorted list of current encounters
        private List<EnemyEncounter> encounters;

        // Singleton constructor
        private EnemyEncounterManager() {
            encounters = new List<EnemyEncounter>();
        }

        private static EnemyEncounterManager instance = null;
        public static EnemyEncounterManager GetInstance() {
            if(instance == null) {
                instance = new EnemyEncounterManager();
            }
            return instance;
        }

        public List<EnemyEncounter> all {
            get {
                return encounters;
            }
        }

        public int count {
            get {
                return encounters.Count;
            }
        }

        // Uses TriggerCollider to constraint where to position the marker
        public Vector3 GetFirstEncounterPosition() {
            if(encounters.Count == 0) {
                return Vector3.zero;
            }
            return GetCenter(encounters[0]);
        }

        // Calculates the world position of an encounter's trigger center
        private Vector3 GetCenter(EnemyEncounter encounter) {
            Collider trigger = encounter.triggerCollider;
            Vector3 center = Vector3.zero;
            BoxCollider box = trigger as BoxCollider;
            if(box != null) {
                center = box.center;
            } else {
                SphereCollider s = trigger as SphereCollider;
                if(s != null) {
                    center = s.center;
                }
            }
            // Box and sphere centers are local offsets, turned into world space here; any other
            // collider type gives the object's own position.
            return encounter.transform.TransformPoint(center);
        }

        public void Register(EnemyEncounter e) {
            if(e != null) {
                e.onEncounterFinished += RemoveEncounter;
                encounters.Add(e);
            }
            // Sorting by name on every add keeps index 0 the first unfinished encounter in name
            // order.
            encounters.Sort((a,b) => a.name.CompareTo(b.name));
        }

        private void RemoveEncounter(EnemyEncounter removedEncounter) {
            removedEncounter.onEncounterFinished -= RemoveEncounter;
            if(encounters.Contains(removedEncounter)) {
                encounters.Remove(removedEncounter);
            }

            // Dungeon complete
            if(encounters.Count == 0) {
                if(Common.ObjectManager.ObjectManagerHub.Instance != null) {
                    if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null) {
                        Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.AddHighScore();
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the finish handlers before clearing, so encounters that finish afterwards no
        /// longer reach this manager; the singleton itself remains.
        /// </summary>
        public void UnregisterAll() {
            foreach(EnemyEncounter e in encounters) {
                if(e!= null) {
                    e.onEncounterFinished -= RemoveEncounter;
                }
            }
            encounters.Clear();
        }
    }
}
