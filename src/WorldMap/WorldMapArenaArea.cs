/*
 * Groups world map arena nodes into one area. Init pairs the arena list from the arena manager
 * with the nodes by index, finds the quest line collider, subscribes to camera state changes and
 * creates a HUD icon. SetAreaActive switches the nodes and the area's colliders together. An arena
 * id stored in player prefs decides whether the icon shows a new event. Init should run first so
 * the nodes carry arena ids and questLineCollider is set.
 */
namespace WorldMap
{
	using System;
	using Common.ObjectManager;
	using Common.Util;
	using Game.Arena;
	using Game.UI;
	using UnityEngine;

	public class WorldMapArenaArea : MonoBehaviour
	{
		private static string TUTORIAL_KEY;

		public GameObject outline;

		public GameObject areaColliders;

		public GameObject iconPrefab;

		public Transform iconTarget;

		private WorldMapArenaAreaIcon icon;

		public WorldMapArenaNode[] arenaModels;

		private GameObject questLineCollider;

		private bool isEnabled;

		public WorldMapArenaArea()
			: base()
		{
		}

		public void Init()
		{
			ObjectManagerHub oM = ObjectManagerHub.Instance;
			ArenaManager arenaManager = oM.ArenaManager;
			ArenaInfo[] arenaInfo = arenaManager.GetArenaInfo();
			ArenaInfo[] arenaInfoArray = arenaInfo;
			// Ids are assigned by index and the loop stops at the shorter array. With 5 infos and
			// 3 models, only 3 ids are assigned; with 3 infos and 5 models, the last 2 nodes keep
			// id -1.
			for (int num = 0; num < arenaInfoArray.Length; num++)
			{
				if (num >= this.arenaModels.Length)
				{
					break;
				}
				this.arenaModels[num].SetArenaId(arenaInfoArray[num].id);
			}
			this.questLineCollider = base.transform.FindChild("questLineCollider").gameObject;
			WorldMapCamera instance = WorldMapCamera.GetInstance();
			instance.onWorldMapStateChanged = (WorldMapCamera.OnWorldMapStateChanged) Delegate.Combine(instance.onWorldMapStateChanged, new WorldMapCamera.OnWorldMapStateChanged(this.OnWorldMapStateChanged));
			this.InitWorldMapIcon();
		}

		public WorldMapArenaNode GetFirstArena()
		{
			if (this.arenaModels != null && this.arenaModels.Length > 0)
			{
				return this.arenaModels[0];
			}
			return null;
		}

		public WorldMapArenaNode GetArena(int arenaId)
		{
			for (int num = 0; num < this.arenaModels.Length; num++)
			{
				int arenaId2 = this.arenaModels[num].ArenaId;
				if (arenaId2 == arenaId)
				{
					return this.arenaModels[num];
				}
			}
			return null;
		}

		public void SetAreaActive(bool enable)
		{
			// Colliders switch opposite to the nodes, so enabling the area turns areaColliders
			// off.
			this.areaColliders.SetActive(!enable);
			this.isEnabled = enable;
			for (int num = 0; num < this.arenaModels.Length; num++)
			{
				this.arenaModels[num].SetArenaActive(enable);
				if (!enable)
				{
					this.arenaModels[num].Select(false);
				}
				else
				{
					// The first pass stores the first arena's id, so HasNewEvent is false on later
					// passes and the id is written at most once per call.
					bool flag = this.HasNewEvent();
					if (flag)
					{
						this.SetEventOld();
					}
				}
			}
		}

		public void ShowIcon(bool show)
		{
			this.UpdateIcon();
			this.icon.gameObject.SetActive(show);
		}

		private void OnWorldMapStateChanged(WorldMapState state)
		{
			if (this.isEnabled)
			{
				// Only Area and TransitionToOverworld change the collider; other states leave it
				// as it is.
				switch (state)
				{
					case WorldMapState.Area:
						this.questLineCollider.SetActive(true);
						break;
					case WorldMapState.TransitionToOverworld:
						this.questLineCollider.SetActive(false);
						break;
				}
			}
		}

		private void InitWorldMapIcon()
		{
			if (this.icon == null && ObjectManagerHub.Instance != null)
			{
				GameObject gameObject = ObjectManagerHub.Instance.DialogManager.CreateHudObject(this.iconPrefab, HUD_LAYERS.DEFAULT);
				this.icon = gameObject.GetComponent<WorldMapArenaAreaIcon>();
				WorldMapCamera instance = WorldMapCamera.GetInstance();
				UIFollowTargetUntilDistance uIFollowTargetUntilDistance = this.icon.gameObject.GetComponent<UIFollowTargetUntilDistance>();
				uIFollowTargetUntilDistance.target = this.iconTarget;
				uIFollowTargetUntilDistance.gameCamera = instance.camera;
				uIFollowTargetUntilDistance.uiCamera = UICamera.mainCamera;
				uIFollowTargetUntilDistance.toTransform = instance.transform;
			}
		}

		private void UpdateIcon()
		{
			this.InitWorldMapIcon();
			this.icon.NewEvent(this.HasNewEvent());
		}

		private bool HasNewEvent()
		{
			// -1 is returned when nothing is stored. With a first arena id of 3 and nothing
			// stored, -1 < 3 gives a new event. After SetEventOld stores 3, it stays false until
			// the first arena has an id above 3.
			int num = PlayerPrefsUtil.GetInt("WMAE_LAST_NEW_EVENT_ARENA_ID", -1);
			return num < this.GetFirstArena().ArenaId;
		}

		private void SetEventOld()
		{
			PlayerPrefsUtil.SetInt("WMAE_LAST_NEW_EVENT_ARENA_ID", this.GetFirstArena().ArenaId);
		}

		private void OnDestroy()
		{
			// The icon was created on the HUD through the dialog manager, so it is removed there
			// rather than with this object.
			if (ObjectManagerHub.Instance.DialogManager != null && this.icon != null)
			{
				ObjectManagerHub.Instance.DialogManager.DestroyHudObject(this.icon.gameObject, HUD_LAYERS.DEFAULT);
			}
		}
	}
}
