using System;
using Common.Dungeon;
using Common.ObjectManager;
using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// A dungeon's node on the world map, placed on a CV of the map's BSpline. It shows the
	/// dungeon on the map of the world map's difficulty: its teleporter while it can be entered,
	/// its selection and its unlock.
	/// </summary>
	public class WorldMapDungeonNode : WorldMapCameraFocusPosition
	{
		public int dungeonId;

		public GameObject teleporterActiveGO;

		public GameObject selectedGO;

		public GameObject unlockAnimGO;

		public GameObject icon;

		/// <summary>The map (difficulty) whose dungeon this node shows.</summary>
		private int difficulty;

		public void Init()
		{
			ChangeDifficulty(DifficultyViewModel.GetGlobalDifficulty());
		}

		public void ChangeDifficulty(int difficulty)
		{
			this.difficulty = difficulty;
			SetWorldMapTeleporterActive(CanEnter());
		}

		/// <summary>The player has unlocked the dungeon on the current map.</summary>
		public bool IsUnlocked()
		{
			DungeonInfo info = ObjectManagerHub.Instance.DungeonManager.GetInfo(difficulty, dungeonId);
			return info != null && info.unlocked;
		}

		/// <summary>Unlocked, and the map's data has the dungeon open.</summary>
		public bool CanEnter()
		{
			DungeonProgression progression = ObjectManagerHub.Instance.Static.DungeonProgressionLoader.FindDungeonProgression(dungeonId, difficulty);
			return progression != null && progression.IsUnlocked() && IsUnlocked();
		}

		/// <summary>The dungeon's stars on the current map.</summary>
		public int GetStarRating()
		{
			DungeonInfo info = ObjectManagerHub.Instance.DungeonManager.GetInfo(difficulty, dungeonId);
			return info != null ? info.star_rating : 0;
		}

		public int GetDifficulty()
		{
			return difficulty;
		}

		public void SelectDungeon(bool selected)
		{
			selectedGO.SetActive(selected);
		}

		/// <summary>Only an interactable node takes taps.</summary>
		public void SetInteraktable(bool interactable)
		{
			GetComponent<Collider>().enabled = interactable;
		}

		public void SetIconActive(bool active)
		{
			icon.SetActive(active);
		}

		public void SetWorldMapTeleporterActive(bool active)
		{
			teleporterActiveGO.SetActive(active);
		}

		/// <summary>
		/// Plays the node's unlock; the callback and the teleporter follow half a second later.
		/// </summary>
		public void UnlockOnWorldMap(Action onFinished)
		{
			unlockAnimGO.SetActive(true);
			Invoker.Invoke(onFinished, 0.5f);
			Invoker.Invoke(() => SetWorldMapTeleporterActive(CanEnter()), 0.5f);
		}
	}
}
