/*
 * Drives one arena's marker on the world map. After SetArenaId gives it an id, it caches the arena
 * info and keeps a HUD icon and a teleporter object in step with the arena's time check, remaining
 * time and the player's unlock level. Update recomputes the teleporter every frame, and it is
 * rechecked after level-ups and unlock animations. The icon reacts to level-ups through a
 * progression listener that is removed on unlock or destroy.
 */
namespace WorldMap
{
	using Common;
	using Common.EventManagement;
	using Common.ObjectManager;
	using Common.Util;
	using Game.Arena;
	using Game.UI;
	using System;
	using UI;
	using UnityEngine;

	public class WorldMapArenaNode : WorldMapCameraFocusPosition
	{
		public static float iconShowDistance = 100f;

		private ArenaInfo arenaInfo;

		/// <summary>
		/// Stays -1 until SetArenaId runs; GetInfo looks up the arena info by this id.
		/// </summary>
		private int arenaId = -1;

		public Transform iconTarget;

		public GameObject teleporterActiveGO;

		private WorldMapArenaIcon icon;

		public GameObject selectedGO;

		public GameObject unlockAnimGO;

		public GameObject questBanner;

		public GameObject iconPrefab;

		public int ArenaId
		{
			get
			{
				return this.arenaId;
			}
		}

		public WorldMapArenaNode()
			: base()
		{
		}

		private void Update()
		{
			this.SetTeleporter();
		}

		public void SetArenaId(int arenaId)
		{
			this.arenaId = arenaId;
			// The result is unused; the call fills the cached arenaInfo that ShowIcon,
			// SetTeleporter and Enter check for null.
			ArenaInfo info = this.GetInfo();
			this.SetTeleporter();
		}

		public void SetArenaActive(bool active)
		{
			this.ShowIcon(active);
			this.SetTeleporter();
		}

		public void ShowIcon(bool show)
		{
			this.CheckIcon();
			if (this.arenaInfo == null)
			{
				this.icon.gameObject.SetActive(false);
				return;
			}
			// A requested icon still stays hidden when the arena's CheckTime fails.
			show &= this.arenaInfo.CheckTime();
			this.icon.gameObject.SetActive(show);
			if (!show)
			{
				return;
			}
			int num = ObjectManagerHub.Instance.ArenaManager.GetRemainingTime(this.arenaId);
			// Negative remaining time is shown as 0, so -5 becomes 0.
			this.icon.SetRemainingTime((num <= 0) ? 0 : num);
			if (ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl() < this.arenaInfo.unlock_level)
			{
				this.icon.SetLvl(this.arenaInfo.unlock_level);
				this.icon.ShowLevelLock(true);
				// Below the unlock level, the icon shows the required level and waits for
				// level-ups in OnPlayerLvlUp.
				ObjectManagerHub.Instance.PlayerProgression.Dispatcher.AddListener<PlayerProgressionEvent>(this.OnPlayerLvlUp);
			}
			else
			{
				this.icon.ShowLevelLock(false);
			}
		}

		public void OnPlayerLvlUp(PlayerProgressionEvent e)
		{
			// Once the new level reaches unlock_level, the lock is cleared, the teleporter is
			// rechecked and the listener is removed; lower levels keep waiting.
			if (e.Level_Current >= this.arenaInfo.unlock_level)
			{
				this.icon.ShowLevelLock(false);
				this.SetTeleporter();
				ObjectManagerHub.Instance.PlayerProgression.Dispatcher.RemoveListener<PlayerProgressionEvent>(this.OnPlayerLvlUp);
			}
		}

		private void SetTeleporter()
		{
			if (this.arenaInfo != null)
			{
				// All three conditions must hold: the time check passes, remaining time is above
				// 0, and the player level is at least unlock_level. For example, level 9 with
				// unlock_level 10 keeps it off.
				bool active = this.arenaInfo.CheckTime()
					&& ObjectManagerHub.Instance.ArenaManager.GetRemainingTime(this.arenaId) > 0
					&& ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl() >= this.arenaInfo.unlock_level;
				this.SetTeleporterActive(active);
			}
		}

		public void SetTeleporterActive(bool active)
		{
			this.teleporterActiveGO.SetActive(active);
		}

		private ArenaInfo GetInfo()
		{
			if (this.arenaInfo == null)
			{
				this.arenaInfo = ObjectManagerHub.Instance.ArenaManager.GetArenaInfo(this.arenaId);
			}
			return this.arenaInfo;
		}

		private void CheckIcon()
		{
			if (this.icon == null)
			{
				GameObject gameObject = ObjectManagerHub.Instance.DialogManager.CreateHudObject(this.iconPrefab, HUD_LAYERS.DEFAULT);
				this.icon = gameObject.GetComponent<WorldMapArenaIcon>();
				UIFollowTargetUntilDistance uIFollowTargetUntilDistance = this.icon.GetComponent<UIFollowTargetUntilDistance>();
				uIFollowTargetUntilDistance.target = this.iconTarget;
				uIFollowTargetUntilDistance.uiCamera = UICamera.mainCamera;
				uIFollowTargetUntilDistance.gameCamera = WorldMapCamera.GetInstance().camera;
				uIFollowTargetUntilDistance.toTransform = WorldMapCamera.GetInstance().transform;
				// Every node passes the same static iconShowDistance, 100 unless changed, to the
				// follower.
				uIFollowTargetUntilDistance.showDistance = WorldMapArenaNode.iconShowDistance;
			}
		}

		public void Select(bool selected)
		{
			this.selectedGO.SetActive(selected);
		}

		public void Enter()
		{
			if (this.arenaInfo != null)
			{
				ArenaEnterUIData arenaEnterUIData = new ArenaEnterUIData();
				arenaEnterUIData.arenaId = this.arenaId;
				ObjectManagerHub.Instance.DialogManager.ShowDialog<ArenaEnterUIDataComponent, ArenaEnterUIData>(DIALOG_TYPE.ARENA_ENTER_UI, arenaEnterUIData, base.gameObject, string.Empty, false);
			}
		}

		public void UnlockOnWorldMap(Action onFinished)
		{
			this.unlockAnimGO.SetActive(true);
			// The callback and the teleporter recheck both run 0.5 seconds after the unlock
			// animation object is turned on.
			Invoker.Invoke(onFinished, 0.5f);
			Invoker.Invoke(new Action(this.SetTeleporter), 0.5f);
		}

		private void OnDestroy()
		{
			// Removes what this node registered outside itself: the HUD icon and the level-up
			// listener.
			if (ObjectManagerHub.Instance.DialogManager != null && this.icon != null)
			{
				ObjectManagerHub.Instance.DialogManager.DestroyHudObject(this.icon.gameObject, HUD_LAYERS.DEFAULT);
			}
			if (ObjectManagerHub.Instance.PlayerProgression != null)
			{
				ObjectManagerHub.Instance.PlayerProgression.Dispatcher.RemoveListener<PlayerProgressionEvent>(this.OnPlayerLvlUp);
			}
		}
	}
}
