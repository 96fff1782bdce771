/*
 * Tallies an encounter's npcs by id and keeps a running difficulty total. AddCount updates both,
 * and the getters return the live values, the dictionary by reference.
 */
using System.Collections.Generic;

namespace Game.NPC {
    public class Encounter {
        private float difficultySum;
        private Dictionary<int, int> counts = new Dictionary<int, int>();

        public float GetDifficultySum() {
            return difficultySum;
        }

        public Dictionary<int, int> GetCounts() {
            return counts;
        }

        // Adds the given amount of an npc and returns its new count
        public int AddCount(int npcId, float difficulty, int amount = 1) {
            if(counts.ContainsKey(npcId)) {
                counts[npcId] += amount;
            } else {
                counts.Add(npcId, amount);
            }
            // Example: an amount of 3 at difficulty 12.5 raises the sum by 37.5.
            difficultySum += difficulty * amount;
            return counts[npcId];
        }
    }
}
