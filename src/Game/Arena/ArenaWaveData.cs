using Newtonsoft.Json.Linq;

namespace Game.Arena
{
    /// <summary>
    /// One wave of an arena run as the server sends it: its id (from 0), the loot it drops and
    /// whether clearing it unlocks a chest.
    /// </summary>
    public class ArenaWaveData
    {
        public int id;
        public JObject loot;
        public bool unlocks_chest;
        /// <summary>The prefab of the wave's enemy spawns (an ArenaWavePattern).</summary>
        public string pattern;
        /// <summary>False on the arena's last wave.</summary>
        public bool next_wave_available;

        public bool isNextWaveAvailable()
        {
            return next_wave_available;
        }
    }
}
