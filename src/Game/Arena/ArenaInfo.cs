using System.Collections.Generic;
using Common;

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
        /// <summary>The player level the arena opens at.</summary>
        public int unlock_level;
        /// <summary>The arena's event window, in Unix seconds.</summary>
        public long start_time;
        public long end_time;

        /// <summary>
        /// The arena's event is on now.
        /// </summary>
        public bool CheckTime()
        {
            long now = System.DateTime.Now.ToUnixTimestamp();
            return now >= start_time && now < end_time;
        }

        /// <summary>
        /// What tracking reports the arena as: its id.
        /// </summary>
        public string GetTrackingType()
        {
            return id.ToString();
        }
    }
}
