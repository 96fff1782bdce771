/*
 * A Unity component for one world-map region. It loads shared outline materials and an icon
 * prefab, collects the dungeon nodes under it, and keeps its overlay, colliders, outline and a
 * floating HUD icon matched to whether any of those dungeons can be entered. Init has to run
 * first, because most members rely on the dungeons, details, cam and icon values it sets. While
 * this is the player's current area, it shows its details child on camera state changes and
 * records and highlights the dungeon chosen through dungeon events. Counts, star totals and
 * lookups walk the dungeons in child order.
 */
using UnityEngine;
using System;
using Common;
using Common.EventManagement;
using Common.Util;
using Common.Banner;
using Common.ObjectManager;

namespace WorldMap
{
	public class WorldMapArea : MonoBehaviour
	{
		public GameObject colliders;
		public GameObject cameraBounds;
		public GameObject overlay;
		public GameObject outline;
		public GameObject worldMapAreaIconTarget;
		public string localizationString;
		/// <summary>
		/// Static, so all areas share these materials and each one is loaded only once.
		/// </summary>
		private static Material 	outlineMatSelected;
		private static Material 	outlineMatNotSelected;
		public static float			iconShowDistance;
		/// <summary>
		/// Static and shared by every area; OnDestroy of any area sets it back to null.
		/// </summary>
		private static WorldMapCamera 	cam;
		private GameObject 			worldMapAreaIconPrefab;
		private GameObject 			details;
		/// <summary>
		/// Filled in GetComponentsInChildren order, which sets the position-based results of
		/// GetLastActiveDungeon, GetDungeonNumber and GetFirstDungeon.
		/// </summary>
		private WorldMapDungeonNode[] dungeons;
		/// <summary>
		/// Set only by SelectDungeon, and cleared of its highlight when the area stops being
		/// active.
		/// </summary>
		private WorldMapDungeonNode lastActiveDungeon;
		
		private WorldMapAreaIcon	icon;
		
		private bool 				activeArea; // true, if player is currently in this area.

		public void Init()
		{
			LoadResources();
			
			foreach(WorldMapDungeonNode i in dungeons)
			{
				i.Init();
			}
			
			// Delegate.Combine appends this handler and keeps the camera's other subscribers; each
			// call to Init adds it again.
			cam.onWorldMapStateChanged = (WorldMapCamera.OnWorldMapStateChanged)Delegate.Combine(cam.onWorldMapStateChanged, new WorldMapCamera.OnWorldMapStateChanged(OnWorldMapStateChanged));
			Events.Instance.AddListener<WorldMapDungeonEvent>(OnDungeonEvent);
			
			InitWorldMapIcon();
		}
		
		private void LoadResources()
		{
			if(outlineMatSelected == null)
			{
				outlineMatSelected = (Material)Resources.Load("Materials/WorldMapFeatures/WorldMap_BTN_Selected", typeof(Material));
			}
			
			if(outlineMatNotSelected == null)
			{
				outlineMatNotSelected = (Material)Resources.Load("Materials/WorldMapFeatures/WorldMap_BTN_NotSelected", typeof(Material));
			}
			
			cam = WorldMapCamera.GetInstance();
			
			if(worldMapAreaIconPrefab == null)
			{
				worldMapAreaIconPrefab = (GameObject)Resources.Load("Prefabs/WorldMapFeatures/WorldMapAreaIcons/WorldMapAreaIcon", typeof(GameObject));
			}
			
			// Needs a child named WorldMap_AD directly under this transform, or reading gameObject
			// fails.
			details = transform.FindChild("WorldMap_AD").gameObject;
			dungeons = GetComponentsInChildren<WorldMapDungeonNode>();
		}
		
		private void OnDestroy()
		{
			cam = null;
			
			if(icon != null)
			{
				GameObject.Destroy(icon.gameObject);
			}
		
			if(ObjectManagerHub.Instance.DialogManager != null)
			{
				if(icon != null)
				{
					ObjectManagerHub.Instance.DialogManager.DestroyHudObject(icon.gameObject, HUD_LAYERS.DEFAULT);
				}
			}
			
			if(Events.Instance != null)
			{
				Events.Instance.RemoveListener<WorldMapDungeonEvent>(OnDungeonEvent);
			}
		}
		
		private void InitWorldMapIcon()
		{
			// The icon is built only once; later calls only refresh its contents through
			// UpdateWorldMapIcon.
			if(icon == null)
			{
				if(ObjectManagerHub.Instance != null)
				{
					GameObject obj = ObjectManagerHub.Instance.DialogManager.CreateHudObject(worldMapAreaIconPrefab, HUD_LAYERS.DEFAULT);
					icon = obj.GetComponent<WorldMapAreaIcon>();
					
					WorldMapCamera cam = WorldMapCamera.GetInstance();
					// The follow script places the HUD icon at the area's target, using the
					// world-map camera for the world position and the UI camera for the screen
					// position.
					UIFollowTargetUntilDistance followScript = icon.gameObject.GetComponent<UIFollowTargetUntilDistance>();
					followScript.target = worldMapAreaIconTarget.transform;
					followScript.gameCamera = cam.camera;
					followScript.uiCamera = UICamera.mainCamera;
					followScript.toTransform = cam.transform;
				}
			}
			UpdateWorldMapIcon();
		}
		
		private void UpdateWorldMapIcon()
		{
			if(icon != null)
			{
				icon.Set(this);
			}

		}

		public void ShowUnlockTapjoyBanner(){
			// Picks a banner placement from the area's localization key; any key not listed shows
			// no banner.
			switch(localizationString)
			{
			case "Loc_DUnlockYin_0": ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UnlockVault, null, false); break;
			case "Loc_DUnlockYang_0": ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UnlockSwamp, null, false); break;
			case "Loc_DUnlockRonin_0": ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UnlockMagma, null, false); break;
			case "Loc_DUnlockEdo_0": ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UnlockForest, null, false); break;
			case "Loc_DUnlockIce_0": ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UnlockIce, null, false); break;
			}
		}
		
		public void ChangeDifficulty(int difficulty)
		{
			foreach(WorldMapDungeonNode i in dungeons)
			{
				i.ChangeDifficulty(difficulty);
			}
			
			// A new difficulty can change CanEnter on the nodes, so the unlock state is computed
			// again afterwards.
			Unlock(IsUnlocked());
			if(icon != null)
			{
				icon.Set(this);
			}
		}
	
		public void Unlock(bool unlock)
		{
			SetOverlayActive(!unlock);
			// Colliders are on only when the area is unlocked and is not the current area; for
			// example unlock true with activeArea true turns them off.
			SetAreaCollidersActive(unlock && !activeArea);
			// Expects the icon to exist, which means InitWorldMapIcon ran while
			// ObjectManagerHub.Instance was set.
			icon.AreaActive(unlock);
			if(unlock == true)
			{
				outline.renderer.material = outlineMatSelected;
			}
			else
			{
				outline.renderer.material = outlineMatNotSelected;
			}
		}
		
		public void SetOverlayActive(bool active)
		{
			overlay.SetActive(active);
		}
		
		public void SetAreaActive(bool active)
		{
			activeArea = active;
			if(!active)
			{
				if(lastActiveDungeon != null)
				{
					lastActiveDungeon.SelectDungeon(false);
				}
			}
		}

		private void OnWorldMapStateChanged(WorldMapState state)
		{
			// Only the player's current area reacts, and only to the Area and
			// TransitionToOverworld states.
			if(activeArea)
			{
				switch (state)
				{
				case WorldMapState.Area:
					details.SetActive(true);
					break;
				case WorldMapState.TransitionToOverworld:
					details.SetActive(false);
					break;
				}
			}
		}

		public GameObject GetDetails ()
		{
			return details;
		}

		public void ShowAreaIcon(bool show)
		{
			UpdateWorldMapIcon();
			icon.gameObject.SetActive(show);
		}

		public void SetDungeonsActive(bool active){
			foreach(WorldMapDungeonNode i in dungeons)
			{
				if(i != null)
				{
					i.SetInteraktable(active);
				}
			}
		}
		
		public void SetDungeonIconsActive(bool active)
		{
			foreach(WorldMapDungeonNode i in dungeons)
			{
				i.SetIconActive(active);
			}
		}
		
		public void SetAreaCollidersActive(bool active)
		{
			colliders.SetActive(active);
		}


		public WorldMapDungeonNode GetCurrentDungeon()
		{
			// This local hides the field: the result is based on the run of enterable nodes, not
			// on the stored selection, and it falls back to the first node when none can be
			// entered.
			WorldMapDungeonNode lastActiveDungeon = GetLastActiveDungeon();
			if(lastActiveDungeon != null)
			{
				return lastActiveDungeon;
			}
			return dungeons[0];
		}
		
		public bool IsUnlocked()
		{
			foreach(WorldMapDungeonNode i in dungeons)
			{
				if(i.CanEnter())
				{
					return true;
				}
			}
			return false;
		}
		
		public void UpdateDungeonUnlocks()
		{
			foreach(WorldMapDungeonNode i in dungeons)
			{
				i.SetWorldMapTeleporterActive(i.CanEnter());
			}
		}

		private void OnDungeonEvent(WorldMapDungeonEvent e)
		{
			if(e.EventType == WORLDMAP_DUNGEON_EVENT_TYPE.DUNGEON_SELECTED)
			{
				SelectDungeon(e.Area, e.DungeonNode);
			}
		}
		
		private void SelectDungeon(WorldMapArea area, WorldMapDungeonNode dungeon)
		{
			// Every area receives each selection event, but only the active area stores or
			// highlights it.
			if(activeArea)
			{
				// The dungeon id is stored under the area's object name joined with the player id,
				// so each player keeps a separate selection per area.
				PlayerPrefsUtil.SetInt(GetSelectedDungeonKey(), dungeon.dungeonId);
				if(lastActiveDungeon != null)
				{
					lastActiveDungeon.SelectDungeon(false);
				}
				lastActiveDungeon = dungeon;
				lastActiveDungeon.SelectDungeon(true);
			}
		}
		
		private string GetSelectedDungeonKey()
		{
			// Uses the GameObject name, so areas with the same name share one saved key.
			return name + ObjectManagerHub.Instance.Player.GetId();
		}
		
		private WorldMapDungeonNode GetLastActiveDungeon()
		{
			// Returns the last node in the leading run of enterable nodes; with CanEnter true,
			// true, false, true it returns the second node and ignores the fourth.
			WorldMapDungeonNode lastActiveDungeon = null;
			foreach(WorldMapDungeonNode i in dungeons)
			{
				if(i.CanEnter())
				{
					lastActiveDungeon = i;
				}
				else
				{
					return lastActiveDungeon;
				}
			}
			return lastActiveDungeon;
		}
		
		public WorldMapDungeonNode GetDungeon(int dungeonId)
		{
			foreach(WorldMapDungeonNode i in dungeons)
			{
				if(i.dungeonId == dungeonId)
				{
					return i;
				}
			}
			return null;
		}
		
		public WorldMapDungeonNode GetFirstDungeon()
		{
			return dungeons[0];
		}
		
		public int GetNumberOfDungeons()
		{
			return dungeons.Length;
		}
		
		public int GetNumberOfUnlockedDungeons()
		{
			int dungeonsUnlocked = 0;
			foreach(WorldMapDungeonNode i in dungeons)
			{
				if(i.CanEnter())
				{
					dungeonsUnlocked++;
				}
			}
			return dungeonsUnlocked;
		}
		
		public int GetDungeonNumber(WorldMapDungeonNode dungeon)
		{
			for(int i = 0; i < dungeons.Length; i++)
			{
				if(dungeons[i] == dungeon)
				{
					// For example, the third child node gives 3.
					return i + 1; // Switch 0 indexed for 1 indexed
				}
			}
			
			// -1 means the node is not one of this area's children.
			return -1;
		}
		
		public int GetOverallStarRating()
		{
			int starRating = 0;
			foreach(WorldMapDungeonNode i in dungeons)
			{
				// The total is the sum of each node's GetStarRating, with no cap applied here.
				starRating += i.GetStarRating();
			}
			return starRating;
		}
		
		public string GetLocalizedAreaName()
		{
			return LocaUtil.Localize(localizationString);
		}
		
		public void PlayAreaUnlockAnimation(Action onFinished)
		{
			// onFinished runs after the same 2 seconds the icon animation is given, so it fires
			// when the animation is meant to end.
			float duration = 2;
			icon.PlayUnlockAnimation(duration);
			Invoker.Invoke(onFinished, duration);
		}
		
		public WorldMapAreaIcon GetIcon()
		{
			return icon;
		}
	}
}
