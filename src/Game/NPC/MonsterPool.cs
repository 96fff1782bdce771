/*
 * Builds a random group of enemies whose summed difficulty reaches a target. The constructor rolls
 * a count for each encounter definition line and feeds it to AddMonster, which merges repeated NPC
 * ids into one line. BuildEncounter then draws one monster at a time from a random line and spends
 * that line's count. It therefore empties the pool it draws from, and a second call starts from
 * what is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.NPC
{
	public class MonsterPool
	{
		private sealed class MonsterPoolLine
		{
			public int NpcId;

			public int Count;

			public float DifficultyRating;
		}

		private List<MonsterPoolLine> monsterPoolLines = new List<MonsterPoolLine>();

		public MonsterPool()
		{
		}

		public MonsterPool(EncounterDefinition encounterDefinition)
		{
			foreach (EncounterDefinitionLine line in encounterDefinition.lines)
			{
				NPCInfo npcInfo = (NPCInfo)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(line.enemy);
				// Random.Range with ints excludes its upper bound, so the +1 makes maxNumber
				// reachable: min 0 and max 2 yield 0, 1 or 2, and a roll of 0 adds no line.
				int amount = UnityEngine.Random.Range(line.minNumber, line.maxNumber + 1);
				if (amount > 0)
				{
					AddMonster(npcInfo.id, amount, npcInfo.difficultyRating);
				}
			}
		}

		/// <summary>
		/// The infinity default means no rating was passed, so the rating is read from the NPC
		/// blueprint. For an id already in the pool, only the count grows and the first rating is
		/// kept.
		/// </summary>
		public void AddMonster(int NPCInfoID, int amount, float difficultyRating = float.PositiveInfinity)
		{
			foreach (MonsterPoolLine monsterPoolLine in monsterPoolLines)
			{
				if (monsterPoolLine.NpcId == NPCInfoID)
				{
					monsterPoolLine.Count += amount;
					return;
				}
			}
			MonsterPoolLine monsterPoolLine2 = new MonsterPoolLine();
			monsterPoolLine2.NpcId = NPCInfoID;
			monsterPoolLine2.Count = amount;
			if (float.IsPositiveInfinity(difficultyRating))
			{
				monsterPoolLine2.DifficultyRating = ((NPCInfo)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(NPCInfoID)).difficultyRating;
			}
			else
			{
				monsterPoolLine2.DifficultyRating = difficultyRating;
			}
			monsterPoolLines.Add(monsterPoolLine2);
		}

		public Encounter BuildEncounter(float targetDifficulty)
		{
			Encounter encounter = new Encounter();
			// Stops once the sum reaches the target or the pool is empty. The result can overshoot
			// (sum 9, target 10, a rating-5 draw ends at 14) or fall short.
			while (encounter.GetDifficultySum() < targetDifficulty && monsterPoolLines.Count > 0)
			{
				// Each line has the same chance whatever its remaining count.
				MonsterPoolLine monsterPoolLine = monsterPoolLines[UnityEngine.Random.Range(0, monsterPoolLines.Count)];
				encounter.AddCount(monsterPoolLine.NpcId, monsterPoolLine.DifficultyRating, 1);
				monsterPoolLine.Count--;
				if (monsterPoolLine.Count <= 0)
				{
					monsterPoolLines.Remove(monsterPoolLine);
				}
			}
			return encounter;
		}
	}
}
