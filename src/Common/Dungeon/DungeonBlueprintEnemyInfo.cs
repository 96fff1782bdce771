using System;
using System.Collections.Generic;

namespace Common.Dungeon
{
	/// <summary>
	/// How a dungeon adds enemies to its waves: one chance per extra enemy, applied only to waves
	/// with between minThresholdAddEnemies and maxThresholdAddEnemies spawns.
	/// </summary>
	[Serializable]
	public class DungeonBlueprintEnemyInfo
	{
		public float[] additionalEnemyChances = new float[0];
		public int minThresholdAddEnemies;
		public int maxThresholdAddEnemies = int.MaxValue;
		/// <summary>The weight of each monster id among the extra enemies; an unlisted one is never added.</summary>
		public Dictionary<string, float> monsterChances = new Dictionary<string, float>();

		public float getChance(string monsterId)
		{
			float chance;
			return monsterChances.TryGetValue(monsterId, out chance) ? chance : 0f;
		}

		/// <summary>
		/// Picks one of the monster ids at random, weighted by their chances.
		/// </summary>
		public string getWhichMonster(ICollection<string> monsterIds)
		{
			float total = 0f;
			foreach (string id in monsterIds)
			{
				total += getChance(id);
			}
			float roll = UnityEngine.Random.Range(0f, total);
			string picked = null;
			foreach (string id in monsterIds)
			{
				picked = id;
				roll -= getChance(id);
				if (roll < 0f)
				{
					break;
				}
			}
			return picked;
		}
	}
}
