using System;
using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The world map's difficulty panel: a button per difficulty (its map), open once a dungeon of
	/// that map is unlocked. The chosen difficulty is the global one, kept per player.
	/// </summary>
	public class DifficultyViewModel : MonoBehaviour
	{
		private const string GlobalDifficultyKey = "world_map_difficulty";

		/// <summary>The button of each difficulty, by difficulty.</summary>
		public UIButton[] difficultyButtons = new UIButton[0];

		public static int GetGlobalDifficulty()
		{
			return PlayerPrefsUtil.GetInt(GlobalDifficultyKey, 0);
		}

		public static void SetGlobalDifficulty(int difficulty)
		{
			PlayerPrefsUtil.SetInt(GlobalDifficultyKey, difficulty);
		}

		private void Awake()
		{
			for (int i = 0; i < difficultyButtons.Length; i++)
			{
				int difficulty = i;
				EventDelegate.Add(difficultyButtons[i].onClick, () => Select(difficulty));
			}
		}

		/// <summary>A difficulty is unlocked once a dungeon of its map is.</summary>
		public static bool IsUnlocked(int difficulty)
		{
			DungeonProgressionPerDifficulty map = (DungeonProgressionPerDifficulty)ObjectManagerHub.Instance.Static.DungeonProgressionLoader.GetBlueprint(difficulty);
			if (map != null)
			{
				foreach (DungeonProgression dungeon in map.dungeons)
				{
					DungeonInfo info = ObjectManagerHub.Instance.DungeonManager.GetInfo(difficulty, dungeon.dungeon_id);
					if (info != null && info.unlocked)
					{
						return true;
					}
				}
			}
			return false;
		}

		public void CheckDifficultyUnlocks()
		{
			for (int i = 0; i < difficultyButtons.Length; i++)
			{
				difficultyButtons[i].isEnabled = IsUnlocked(i);
			}
		}

		public bool IsUnlockedDifficultySelected()
		{
			return IsUnlocked(GetGlobalDifficulty());
		}

		public void SelectLastUnlockedDifficulty(Action onSelected)
		{
			for (int i = difficultyButtons.Length - 1; i >= 0; i--)
			{
				if (IsUnlocked(i))
				{
					Select(i);
					break;
				}
			}
			onSelected();
		}

		/// <summary>The difficulties unlock without animation here, so none is queued.</summary>
		public void StopQueuedUnlockAnimations()
		{
		}

		private void Select(int difficulty)
		{
			WorldMapCamera.GetInstance().worldmapDifficultyToggle.Select(difficulty);
		}
	}
}
