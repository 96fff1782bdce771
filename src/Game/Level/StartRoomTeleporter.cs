/*
 * Sets up one start-room teleporter for its wingIndex: it spawns that wing's top model under
 * locator and adds a color component to its target child. The entry trigger, effect animation and
 * lock trigger are enabled only when the dungeon reports the wing available. A static table shared
 * by all teleporters records, per world and sub-level, which wings have shown their unlock, so the
 * lock control stays hidden on later loads. A Player entering the trigger goes to the wing.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Dungeon;
using Game.Util;
using Common.Util;

namespace Game.Level {
	public class StartRoomTeleporter : WingIndicator {

		public GameObject[] teleporterTops;
		public Transform locator;
		public Transform teleporter;
		public GameObject connectionEffect;
		public GameObject[] connectionStars;
		public BoxCollider entryTrigger;
		public PlaySimpleAnimations teleporterEffectAnimation;
		public Collider lockTrigger;
		public GameObject lockControl;
		private MaterialInstanceColor mict;
		public string materialInstanceLayer = "TARGET";

		/// <summary>
		/// World (CurrentLevel) to sub-level to shown wing indexes; static, so it lasts across
		/// scene loads for the life of the process.
		/// </summary>
		static Dictionary<int, Dictionary<int, List<int>>> showedEffects = new Dictionary<int,Dictionary<int,List<int>>>();

		private void Start()
		{
			// teleporterTops is indexed by wingIndex and needs an entry for every wing used.
			GameObject m = (GameObject)Instantiate(teleporterTops[this.wingIndex]);
			m.transform.parent = locator;
			m.transform.localPosition = Vector3.zero;
			m.transform.localRotation = Quaternion.identity;
			m.transform.localScale = Vector3.one;
			m.name = PREFAB_MACHINE;

			// The spawned model needs a child named by materialInstanceLayer with a renderer.
			Transform t = m.transform.Find(materialInstanceLayer);
			mict = t.gameObject.AddComponent<MaterialInstanceColor>();
			mict.material = t.renderer.sharedMaterial;

			MeshUtil.SetLayerRecursively(locator, locator.gameObject.layer);

			bool play = false;
			bool mergeEffectActive = false;
			int starsCount = 0;
			DungeonInstance dungeon = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon;
			// Without a dungeon all three stay false or zero, so the triggers stay off and no
			// connection effect shows.
			if(dungeon != null) {
				play = dungeon.IsWingAvailable(wingIndex);
				mergeEffectActive = dungeon.WasWingMerged(wingIndex);
				starsCount = dungeon.WingMergeCount(wingIndex);

			}

			entryTrigger.enabled = play;
			teleporterEffectAnimation.enabled = play;
			lockTrigger.enabled = play;
			// Passing false only reads the table and never marks this wing as shown.
			CheckIfAnimWasShown(false);
			UpdateConnection(mergeEffectActive, starsCount);
		}

		public void CheckIfAnimWasShown(bool setShown)
		{
			DungeonInstance dungeon = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon;
			if(dungeon != null) {
				bool merged = dungeon.WasWingMerged(wingIndex);
				// A merged wing hides its lock control without consulting the table.
				if(merged) {
					lockControl.SetActive(false);
				} else {
					int currentWorld = dungeon.CurrentLevel();

					Dictionary<int, List<int>> shows = showedEffects.ContainsKey(currentWorld)
						? showedEffects[currentWorld]
						: null;

					if(shows == null) {
						shows = new Dictionary<int, List<int>>();
						showedEffects[dungeon.CurrentLevel()] = shows;
					}

					List<int> showedLevel = shows.ContainsKey(dungeon.CurrentSubLevel())
						? shows[dungeon.CurrentSubLevel()]
						: null;

					if(showedLevel == null) {
						showedLevel = new List<int>();
						shows[dungeon.CurrentSubLevel()] = showedLevel;
					}
				
					// A wing already recorded hides its lock; otherwise a call with setShown true
					// records it, and the lock hides on the next check.
					if(showedLevel.Contains(wingIndex))
					{
						lockControl.SetActive(false);
					}
					else if(setShown)
					{
						showedLevel.Add(wingIndex);
					}
				}
			}
		}

		private void UpdateConnection(bool effectActive, int starsCount)
		{
			connectionEffect.SetActive(effectActive);
		}

		private void OnTriggerEnter(Collider col)
		{
			if(col.tag == "Player") {
				DungeonUtil.GotoWing(wingIndex);
			}
		}
	}
}
