/*
 * Runs a dungeon floor scene. On awake it empties the barrier and encounter registries, spawns the
 * active hero if it isn't spawned and opens the game HUD. Start prepares the dungeon's stats and
 * buildings and fades the loading screen. Each update schedules the floor intro once a dungeon
 * exists, and starts the death sequence once when the player object is gone, with PlayerDied as
 * the guard. Disabling hides both HUD dialogs and releases the camera. Destroying clears the
 * registries again and removes every text overlay under the first HUD slot.
 */
using UnityEngine;
using System;

using Game.UI.HUDElements;
using Common.ObjectManager;
using Common.Dungeon;
using Common.Hero;
using Common.Util;
using Common.UI;
using UIManagement;

using Game.Gameplay;
using Game.Loot;
using Game.NPC;
using Game.FX;

namespace Game.Core {
	public class GameManager : GameManagerBase {
		
		/// <summary>
		/// Keeps OnUpdate's death handling to one run; SpawnPlayer clears it, and Start sets it for
		/// an already spawned hero.
		/// </summary>
		private bool PlayerDied = false;
		
		private LootManager lootManager;

		public GameObject startRoomAnimation;

		/// <summary>
		/// Set on the first update that has a dungeon, so floor info is scheduled at most once per
		/// manager.
		/// </summary>
		private bool showedFloorOverlay;
			
		/** Constructors **/
		
		public GameManager() : base() {}
		
		/** Functions **/

		protected override void OnAwake(GameObject camera) {
			// Starts the floor with empty barrier and encounter registries.
			NavMeshBarrierManager.GetInstance().UnregisterAll();
			EnemyEncounterManager.GetInstance().UnregisterAll();

			pickupsEnabled = false;
			showedFloorOverlay = false;

			Hero player = ObjectManagerHub.Instance.HeroManager.GetActiveHero();

			if(!player.IsSpawned()) {
				SpawnPlayer(player);
			}

			// The combat HUD: health, mana and the action buttons.
			this.ShowDialog(DIALOG_TYPE.GAME_UI, gameObject);
			
			//Create globaly drop shadow
			GameObject dropShadowHelper = new GameObject("dropShadowHelper");
			DropShadowRenderer dropShadowRenderer = dropShadowHelper.AddComponent<DropShadowRenderer>();
		}

		private void Start() {
			
			Hero player = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			bool playerLoaded = player.IsSpawned();

			DungeonInstance inst = ObjectManagerHub.Instance.currentActivity.mDungeon;

			if (inst != null) {
				inst.CheckAndCreateDungeonStats();
				inst.TrySpawnBuildings();
			}

			LoadingScreen.FadeForGame(playerLoaded);
			
			Resume(false);
			
			// Setting PlayerDied keeps OnUpdate from starting the death sequence for this hero;
			// the dungeon then resets it.
			if(playerLoaded) {
				PlayerDied = true;
				ObjectManagerHub.Instance.currentActivity.mDungeon.ResetHero(player);
			}
			else {
				PickupsAllowed = true;
			}
			
		}


		public override string GetAIManagerParamsID() {
			return "AIManagerParams";
		}
		
		//Shows the floor overlay
		private void ShowFloorInfo() {
			DungeonInstance dungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;

			// On the starting floor the intro text replaces the enter banner and the method stops
			// here.
			if(dungeon != null && dungeon.IsStartingFloor() && !dungeon.LevelIntroShown) {
				TextOverlayBase introOverlay = TextOverlayBase.CreateOverlay(TextOverlayType.LevelIntro, dungeon.GetIntroString(), true);
				return;
			}
			
			// A missing or inactive banner object is treated as absent by clearing the field.
			if(startRoomAnimation == null || startRoomAnimation.gameObject.activeInHierarchy == false) {
				Logger.Log("Banner state machine does not exists or wasn't active!", LoggerCategory.BANNER);
				startRoomAnimation = null;
			} else {
				Logger.Log("Banner state machine exists!", LoggerCategory.BANNER);
			}

			if(dungeon != null && !dungeon.LevelIntroShown) {
				// The layout number goes through TextUtil.ToRoman as the floor parameter.
				string enterString = LocaUtil.GetText("gameplay.floorinfo.enter", new string[] {"floor", TextUtil.ToRoman(dungeon.GetDungeonLayout())});
				string floorName = LocaUtil.GetText(Helpers.StringTable.GetString2(72079) + dungeon.GetLevelName());
				string enterOverlayText = LocaUtil.GetText("quest.mi.goal.start.basement.floor", new string[] {"floor", floorName});
				
				TextOverlayBase enterOverlay = TextOverlayBase.CreateOverlay(TextOverlayType.LevelIntro, enterString + Helpers.StringTable.GetString2(6776) + enterOverlayText, true);
			}
		}
		
		public void SpawnPlayer(Hero h) {
			// First use a spawn point specified in the map
			string spawnPointName = "PlayerSpawn";

			GameObject spawnPoint = GameObject.Find(spawnPointName);
			// Without a named spawn point, one tagged object is picked at random instead.
			if (!spawnPoint) {

				GameObject[] portals = GameObject.FindGameObjectsWithTag(Helpers.StringTable.GetString2(62199));
				if (portals == null || portals.Length == 0) Logger.LogError("No Portals in map " + Application.loadedLevelName, LoggerCategory.NO_CATEGORY);

				spawnPoint = portals[UnityEngine.Random.Range(0, portals.Length)];
			}
			
			
			SpawnPlayerAt(h, spawnPoint);
			PlayerDied = false;

			ObjectManagerHub om = ObjectManagerHub.Instance;
			CurrentActivity objects = om.currentActivity;
			DungeonInstance instance = objects.mDungeon;
			if (instance != null)
				if (instance.DungeonStats != null)
					instance.DungeonStats.CountHere();

			// Whichever object served as spawn point, named or tagged, is destroyed after use.
			Destroy(spawnPoint);
		}
		
		protected override void OnUpdate() {
			// Needs a dungeon before the floor can be shown
			if (ObjectManagerHub.Instance.currentActivity.HasDungeon()) {
				if (!showedFloorOverlay) {
					showedFloorOverlay = true;

					if (!ObjectManagerHub.Instance.HeroManager.GetActiveHero().IsSpawned()) {
						// The info is delayed by one second only when the hero isn't spawned; the
						// flag is already set, so it is never retried.
						Invoker.Invoke(ShowFloorInfo, 1f);	// Wait one second before showing info
					}
				}
			}

			// A missing player object while PlayerDied is false means the hero was lost: the HUD
			// is hidden, a PlayerDeathSequence is added and the hero is killed.
			if(PlayerExtension.GetPlayerObject(this) == null && !PlayerDied) {
				
				PlayerDied = true;
				
				UIExtension.HideDialog(this, DIALOG_TYPE.HERO_HUD);
				
				gameObject.AddComponent<PlayerDeathSequence>();	
				
				//Kill the player
				ObjectManagerHub.Instance.HeroManager.GetActiveHero().Kill(false);
			}			
		}
		
		private void OnDisable() {
			// Stores the controller's current model back on the hero before the scene goes.
			if(PlayerExtension.GetPlayerController(this) != null)
				ObjectManagerHub.Instance.HeroManager.GetActiveHero().SetModel(PlayerExtension.GetPlayerController(this).GetModel());

			ObjectManagerHub.Instance.CameraControl.ZoomTo(0);
			// Zooms to 0, then drops the hub's camera reference.
			ObjectManagerHub.Instance.CameraControl = null;
			UIExtension.HideDialog(this, DIALOG_TYPE.HERO_HUD);
			// The combat HUD goes with its floor: the next floor's opens anew, its buttons on that floor's input.
			UIExtension.HideDialog(this, DIALOG_TYPE.GAME_UI);
		}
		
		private void OnDestroy() {
			NavMeshBarrierManager nbm = NavMeshBarrierManager.GetInstance(); // Remember, only singletons
			nbm.UnregisterAll();
			EnemyEncounterManager eem = EnemyEncounterManager.GetInstance(); // Remember, only singletons
			eem.UnregisterAll();

			ObjectManagerHub UI = ObjectManagerHub.Instance;
			UIManager UIMgr = UI.DialogManager;
			GameObject uicanvas = UIMgr.GetHudSlotOne();

			if(uicanvas!=null) {
				// Inactive overlays are collected too, so hidden ones are removed as well.
				TextOverlayBase[] overlays = uicanvas.GetComponentsInChildren<TextOverlayBase>(true); // even if inactive
				for(int i =0; i< overlays.Length; i++) {
					GameObject go = overlays[i].gameObject;
					Destroy(go);
				}
			}
		}

		public static GameManager GetGameManagerInstance() {
			// Returns null when the base instance is not a GameManager.
			return instance as GameManager;
		}
	}
}
