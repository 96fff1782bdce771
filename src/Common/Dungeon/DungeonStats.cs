using Common.EventManagement;
using UnityEngine;

namespace Common.Dungeon
{
	/// <summary>
	/// The numbers of one run (dungeon or arena): its time, the points its kills
	/// earned and the kill combo. Each kill inside the combo window raises the multiplier by one;
	/// a kill after the window has run out starts again at 1.
	/// </summary>
	public class DungeonStats
	{
		/// <summary>Seconds a kill keeps the combo alive.</summary>
		public const float ComboWindow = 5f;

		public int currentComboMultiplier = 1;

		private float startTime;
		private float stopTime = -1f;
		private float lastKillTime = float.NegativeInfinity;
		private int pointsEarned;
		private int floorsEntered;
		private int floorsCompleted;

		public DungeonStats()
		{
			startTime = Time.time;
			Events.Instance.AddListener<MonsterKillEvent>(OnMonsterKill);
		}

		private void OnMonsterKill(MonsterKillEvent e)
		{
			OnCaptureMonster();
		}

		public void OnCaptureMonster()
		{
			if (stopTime >= 0f)
			{
				return;
			}
			if (GetComboMultiplierPercentage() > 0f)
			{
				currentComboMultiplier++;
			}
			else
			{
				currentComboMultiplier = 1;
			}
			lastKillTime = Time.time;
			pointsEarned += currentComboMultiplier;
		}

		/// <summary>
		/// The part of the combo window still left, from 1 right after a kill down to 0.
		/// </summary>
		public float GetComboMultiplierPercentage()
		{
			float left = ComboWindow - (Time.time - lastKillTime);
			return left > 0f ? left / ComboWindow : 0f;
		}

		public int GetPointsEarned()
		{
			return pointsEarned;
		}

		/// <summary>Whole seconds since the run began, or until it was submitted.</summary>
		public int GetElapsedTime()
		{
			float end = stopTime >= 0f ? stopTime : Time.time;
			return Mathf.FloorToInt(end - startTime);
		}

		/// <summary>Stops the clock; the time read afterwards is the one submitted.</summary>
		public void SubmitElapsedTime()
		{
			if (stopTime < 0f)
			{
				stopTime = Time.time;
			}
		}

		/// <summary>The run is over: the clock stops and no more kills count.</summary>
		public void OnArenaComplete()
		{
			SubmitElapsedTime();
			Events.Instance.RemoveListener<MonsterKillEvent>(OnMonsterKill);
		}

		/// <summary>What the run adds to the player's standing: the points it earned.</summary>
		public int GetGoldContribution()
		{
			return pointsEarned;
		}

		/// <summary>The hero has entered a floor of this run.</summary>
		public void CountHere()
		{
			floorsEntered++;
		}

		/// <summary>Tells the floor in play from the run's other floors (each entry counts anew).</summary>
		public int FloorHash()
		{
			return floorsEntered;
		}

		/// <summary>The hero has reached the end of a floor of this run.</summary>
		public void TrackDungeonFloorCompleted()
		{
			floorsCompleted++;
		}
	}
}
