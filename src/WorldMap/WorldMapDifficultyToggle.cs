using System;
using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The world map's difficulties, each with its look: selecting one makes it the global
	/// difficulty and tells the listeners (the camera).
	/// </summary>
	public class WorldMapDifficultyToggle : MonoBehaviour
	{
		[Serializable]
		public class DifficultyToggle
		{
			public int difficulty;
			public WorldMapColors colors;
		}

		public delegate void OnDifficultyChanged(DifficultyToggle toggle);

		public OnDifficultyChanged onDifficultyChanged;

		public DifficultyToggle[] toggles = new DifficultyToggle[0];

		public void Select(int difficulty)
		{
			foreach (DifficultyToggle toggle in toggles)
			{
				if (toggle.difficulty == difficulty)
				{
					DifficultyViewModel.SetGlobalDifficulty(difficulty);
					if (onDifficultyChanged != null)
					{
						onDifficultyChanged(toggle);
					}
				}
			}
		}
	}
}
