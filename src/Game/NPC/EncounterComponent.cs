/*
 * Holds an encounter's NPCs as inactive children of this object and releases them when the player
 * comes near. Spawn creates the NPCs from the encounter's counts, gives each one a distinct slot
 * on a shared square spiral around this object, and deactivates it. On every countToUpdate-th
 * physics step, FixedUpdate finds the player. Within range of the starting position,
 * SpawnCachedChildren activates and detaches all children, reports them through onNPCsAdded, and
 * destroys this object. Promote can pass one cached child to the NPC factory's MakeElite before
 * release.
 */
using Common.ObjectManager;
using Common.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.NPC
{
	/// <summary>
	/// Spawns NPCs in coherence with a fetched configuration,
	/// </summary>
	[Obsolete("Legacy spawning system. Use EnemySpawn/Encounters/Waves instead.")]
	public class EncounterComponent : NPCEventDispatcher {

		/// <summary>
		/// Spacing in world units between neighbouring spiral slots. RESTRICTOR is the largest
		/// random offset added on each axis on top of it.
		/// </summary>
		private static float MAX_DISTANCE = 5.0f;
		private static float RESTRICTOR = 0.8f;

		/// <summary>
		/// Flat list of x, y integer pairs in spiral order from the origin, built once in Awake and
		/// shared by all instances.
		/// </summary>
		private static List<int> spiralMatrix;
		/// <summary>
		/// Compared against sqrMagnitude so no square root is needed; 1225 is a range of 35 units.
		/// </summary>
		private static float renderDistanceSqr = 1225;

        protected Transform ttransform;
        protected Vector3 originalPosition;
        protected int counter;
		private bool isPromoted;
		private List<int> freeSpots;

        public float difficultyRating = 100f;
		protected int countToUpdate = 3;
		private Transform unitPosition;
		void Awake () {
            Logger.Log("[EncounterComponent] ASAF" , LoggerCategory.NO_CATEGORY);
            // A random start from 0 to countToUpdate - 1 makes instances run their checks on
            // different physics steps.
            counter = UnityEngine.Random.Range(0,countToUpdate);
			ttransform = transform;

			if (spiralMatrix == null) {
				spiralMatrix = CreateSpiralMatrix (10, 10);
			}
			RegisterOnDungeonMaster();
		}

        protected virtual void RegisterOnDungeonMaster()
        {
			if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon == null)
			{
				DebugDungeonMaster.GetInstance().AddEncounter(this);
			} else {
				new DungeonMaster(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.GetEnemyInfo()).AddEncounter(this);
			}
        }
			
        void Start()
        {
            // The range check measures from the position taken here at Start, not from where the
            // object is later.
            originalPosition = ttransform.position;
        }
			
		void FixedUpdate () {
            counter++;

            if (counter % countToUpdate != 0) return;
			
			// With no cached children left there is nothing to release, and an inactive object
			// gets no further FixedUpdate calls.
			if (ttransform.childCount == 0) {
				if(this != null){
					this.gameObject.SetActive(false);
				}
			}

            if (unitPosition == null)
            {
                var player = this.GetPlayerObject();
                if (player != null)
                    unitPosition = player.transform;
            }

            CheckForMonsterSpawning();
		}

        protected virtual void CheckForMonsterSpawning()
        {
            if (unitPosition == null)
                return;
            if (ttransform.childCount > 0)
            {
                var distanceSqr = (originalPosition - unitPosition.position).sqrMagnitude;
                if (distanceSqr <= renderDistanceSqr)
                {
                    SpawnCachedChildren();
                }
            }
        }

        protected void SpawnCachedChildren()
        {
            var children = new List<GameObject>();

            // GetChild(0) works because each detach removes that child from this transform, so the
            // loop ends once every child is released.
            while (ttransform.childCount > 0)
            {
                var child = ttransform.GetChild(0);

                MakeActiveAndDetatch(child.gameObject);
                children.Add(child.gameObject);
            }

            if (onNPCsAdded != null)
            {
                onNPCsAdded(this, children);
            }
            // Destroying this object leaves the released NPCs alone, since they were detached
            // above.
            Destroy(gameObject);
        }

        static void hf(GameObject child)
        {
            Destroy(child);
        }

        void MakeActiveAndDetatch(GameObject go)
        {
            go.SetActive(true);
            go.transform.parent = null;
        }

        /// <summary>
        /// Promotes one randomly chosen cached child through the NPC pool.
        /// </summary>
        public void Promote()
		{
			if (isPromoted == false) {
				if (ttransform.childCount > 0) {
					isPromoted = true;
					// Integer Random.Range excludes its upper bound, so any index from 0 to
					// childCount - 1 can be chosen. isPromoted allows one promotion per encounter.
					int index = UnityEngine.Random.Range(0, ttransform.childCount);
					var enemy = Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.MakeElite(ttransform.GetChild(index).gameObject);
				}
			}
		}

		/// <summary>
		/// Spawns the encounter's NPCs as inactive cached children.
		/// </summary>
        public void Spawn(Encounter encounter, bool editorOnly = false)
		{
            int count = 0;
            foreach (var entry in encounter.GetCounts())
                count += entry.Value;

			freeSpots = new List<int> ();

            // Provides half again as many slots as NPCs; for example, a total of 4 gives slots 0
            // to 5.
            for (int i = 0; i < (count) * 1.5; i++)
			{
				freeSpots.Add (i);
			}

            foreach (var entry in encounter.GetCounts())
			{
                SpawnMonsters(entry.Key, entry.Value, editorOnly);
			}
		}

        void SpawnMonsters(int id, int count, bool editorOnly = false)
		{
			for (int i = 0; i < count; i++) {
				SpawnMonster (id, editorOnly);
			}
		}

        void SpawnMonster(int id, bool editorOnly = false)
		{
			if (this == null || gameObject == null)
			{
				Logger.LogWarning ("Ignoring spawn request. Calling plate already destroyed.", LoggerCategory.NO_CATEGORY);
				return;
			}
            var child = (GameObject)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(id);
            child.transform.parent = transform;
            child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.Euler (0.0f, UnityEngine.Random.Range (0.0f, 360.0f), 0.0f);
			// Removing the chosen slot keeps two NPCs of one encounter from sharing a position.
			var randomIndex = UnityEngine.Random.Range (0, freeSpots.Count - 1);
            var spotIndex = freeSpots[randomIndex];
            freeSpots.RemoveAt(randomIndex);

            ProcessSpawnedInstance(child);
            child.GetComponent<NPCModelInfo>().AttachNavMeshAgentAndDestroy();
			// Slot n uses pair n of the spiral. Slot 2 is (1, 1), which gives an offset of (5, 5)
			// plus up to 0.8 of jitter on each axis. Slots past the spiral's end leave the child
			// at this object's position.
			if (spotIndex * 2 < spiralMatrix.Count) {
				var x = spiralMatrix [spotIndex * 2] * MAX_DISTANCE + UnityEngine.Random.Range (-RESTRICTOR, RESTRICTOR);
				var z = spiralMatrix [spotIndex * 2 + 1] * MAX_DISTANCE + UnityEngine.Random.Range (-RESTRICTOR, RESTRICTOR);
                child.transform.position = ttransform.position + new Vector3(x, 0, z);
			}
			if (editorOnly) {
				// Unity leaves objects tagged EditorOnly out of player builds.
				child.tag = "EditorOnly";
			}
            // Children stay inactive until SpawnCachedChildren releases them.
            child.SetActive(false);
        }

        protected virtual void ProcessSpawnedInstance(GameObject go)
        {
            
        }

      	private List<int> CreateSpiralMatrix (int X, int Y) {
			List<int> points = new List<int> ();
			int x = 0;
			int y = 0;
			int dx = 0;
			int dy = -1;
			int n = Mathf.Max (X, Y);

			// Walks n*n steps of a square spiral outward from (0, 0), turning at each corner, and
			// keeps only points within half of X and Y. With 10 by 10 it starts (0,0), (1,0),
			// (1,1), (0,1), (-1,1), (-1,0).
			for (int i = 0; i < n*n; i++) {
				if (-X / 2 <= x && x <= X / 2 && -Y / 2 <= y && y <= Y / 2) {
					points.Add (x);
					points.Add (y);
				}
				if (x == y || ((x < 0 && x == -y) || (x > 0 && x == 1-y))) {
					int t = dx;
					dx = -dy;
					dy = t;
				}
				x += dx;
				y += dy;
			}

			return points;
      	}
	}
}
