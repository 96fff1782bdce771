/*
 * Serializable encounter data: a difficulty rating, 50 by default, and its lines.
 */
using System.Collections.Generic;

namespace Game.NPC {
    [System.Serializable]
    public class EncounterDefinition {
        public float difficultyRating = 50f;
        public List<EncounterDefinitionLine> lines = new List<EncounterDefinitionLine>();
    }
}
