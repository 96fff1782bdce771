using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Quest;
using Common.Dungeon;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;

namespace WorldMap
{
	[Serializable]
	public class WorldMapDungeonData
	{
		public bool isArena;
		public int dungeonId;
		public string dungeonIdString;
		public string triggerSceneName;
		public bool comingSoon;
		public List<GameObject> pathActivated;
		public List<GameObject> pathShadow;
		public List<GameObject> pathDeactivated;

		/// <summary>
		/// Dungeon is unlockable if the Dungeon Info meets one of the following conditions:
		/// 1. Can be unlocked, but not unlocked yet. must have a Difficulty to unlock.
		/// 2. Unlocked at least one difficulty.
		/// </summary>
		/// <returns><c>true</c>, if unlockable was ised, <c>false</c> otherwise.</returns>
		public bool IsDungeonUnlockable() 
		{
			// A dungeonId of -1 marks an entry with no dungeon; it and inactive IDs count as not
			// unlockable.
			if (this.dungeonId != -1)
			{
				// An unlocked difficulty of -1 means no difficulty is unlocked yet.
				return (Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.IsUnlockable(this.dungeonId) || Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.GetUnlockedDifficulty(this.dungeonId) > -1);
			}
			return false;
		}
		
		public bool IsUnlocked() 
		{
			if (this.dungeonId != -1)
			{
				// Unlocked means at least one difficulty, regardless of being unlockable.
				return (Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.GetUnlockedDifficulty(this.dungeonId) > -1);
			}
			return false;
		}
	}

	/// <summary>
	/// Object that is placed on the WorldMap File. This object
	/// encapsulates the dungeon. Has a hierarchy like the following:
	/// 
	///   WorldMapDungeonDataRef
	///     DungeonIcon
	///     Background (indicator for path selection)
	/// 
	/// </summary>
	public class WorldMapDungeonDataRef : MonoBehaviour, IData<WorldMapDungeonData>
	{
		public bool dataComplete = false;
		public WorldMapDungeonData data;
		public WorldMapIcon icon;
		public GameObject questBanner;

		/// <summary>
		/// Order in which this dungeon should be unlocked (relative to other dungeons).
		/// </summary>
		public int unlockOrder = 100;

		private int activePathIndex = -1;
		/// <summary>
		/// -1 means no animation is running; 0 or more counts finished passes of the path
		/// animation.
		/// </summary>
		private int pendingCount = -1;
		private float timeBetween = 1f;
		private int playTimes = 1;
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name='d'>
		/// World map dungeon data.
		/// </param>
		public void SetData(WorldMapDungeonData d) {
			data = d;
			ToggleQuestBanner();
		}
		
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <returns>
		/// The data.
		/// </returns>
		public WorldMapDungeonData GetData() {
			return data;
		}

		void Start() {
			ToggleQuestBanner();
		}

		private void ToggleQuestBanner() {
			if (null == this.questBanner) return;
			this.questBanner.SetActive(IsActiveQuestDungeon());
		}

		private bool IsActiveQuestDungeon() {
			// The quest banner shows only for active dungeons that an active quest with metadata
			// focuses on.
			if (this.data.dungeonId != -1 && Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.GetUnlockedDifficulty(this.data.dungeonId) > -1)
			{
				foreach(QuestInstance quest in Common.ObjectManager.ObjectManagerHub.Instance.QuestList.GetQuests()) {
					if (quest.metaData != null) {
						if (quest.metaData.dungeonId == this.data.dungeonId) {
							return true;
						}
					}
				}
			}
			return false;
		}

		public void ValidatePaths(float animTime, int playTimes) {
			// Entries without path pieces skip validation entirely and keep their current
			// visibility.
			if (this.data.pathActivated.Count > 0) {
				bool valid = this.IsDungeonUnlockable();
				if (!valid) {
					SetAllActive(false);
				}
				else {
					// A call during a running animation is ignored, so its new animTime and
					// playTimes are dropped until the animation ends.
					if (pendingCount == -1) {
						SetAllActive(false);
						this.playTimes = playTimes;
						// The path is revealed piece by piece over animTime; for example 2 seconds
						// over 4 pieces gives 0.5 seconds between pieces.
						timeBetween = animTime/data.pathActivated.Count;
						pendingCount = 0;
						ActivateNext();
					}
				}
			}
		}

		public void SetAllActive(bool value) {
			foreach (GameObject g in this.data.pathActivated) {
				g.SetActive(value);
			}
			foreach (GameObject g in this.data.pathShadow) {
				g.SetActive(value);
			}
			foreach (GameObject g in this.data.pathDeactivated) {
				g.SetActive(!value);
			}
		}

		private void ActivateNext() {
			activePathIndex++;
			if (activePathIndex < this.data.pathActivated.Count) {
				GameObject pathBit = this.data.pathActivated[activePathIndex];
				// pathShadow and pathDeactivated are indexed in step with pathActivated, so each
				// must hold at least as many entries.
				GameObject pathBitShadow = this.data.pathShadow[activePathIndex];
				GameObject pathBitOff = this.data.pathDeactivated[activePathIndex];
				pathBit.SetActive(true);
				pathBitShadow.SetActive(true);
				pathBitOff.SetActive(false);
				// After the last piece the index resets; another pass starts after a delay until
				// playTimes passes have run.
				if (activePathIndex >= this.data.pathActivated.Count - 1) {
					activePathIndex = -1;
					pendingCount++;
					if (pendingCount < this.playTimes) {
						SetAllActive(false);
						Invoker.Invoke(ActivateNext, timeBetween);
					}
					else {
						// The final pass leaves the whole path shown and marks the animation idle
						// for the next ValidatePaths.
						pendingCount = -1;
					}
				}
				else {
					Invoker.Invoke(ActivateNext, timeBetween);
				}
			}
		}
		/// <summary>
		/// Dungeon is unlockable if the Dungeon Info meets one of the following conditions:
		/// 1. Can be unlocked, but not unlocked yet. must have a Difficulty to unlock.
		/// 2. Unlocked at least one difficulty.
		/// </summary>
		/// <returns><c>true</c>, if unlockable was ised, <c>false</c> otherwise.</returns>
		public bool IsDungeonUnlockable() 
		{
			return this.data.IsDungeonUnlockable();
		}
		
		public bool IsUnlocked() 
		{
			return this.data.IsUnlocked();
		}

	}
}
