using System.Collections.Generic;

namespace Game.Arena
{
    /// <summary>
    /// An arena as the server describes it: its time limit, the player's bests and the monsters
    /// it may field.
    /// </summary>
    public class ArenaInfo
    {
        public int id;
        public string arena_name;
        /// <summary>The time limit of a run, in seconds.</summary>
        public int timer;
        public int highest_score;
        public int highest_wave;
        public List<int> used_monsters = new List<int>();

        /// <summary>
        /// What tracking reports the arena as: its id.
        /// </summary>
        public string GetTrackingType()
        {
            return id.ToString();
        }
    }
}
