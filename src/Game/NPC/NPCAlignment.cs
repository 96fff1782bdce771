#region using

using Common.UI;
using UnityEngine;

#endregion

namespace Game.NPC
{
    /// <summary>
    /// NPC alignment describes the NPCs basic attitude towards the player.
    /// </summary>
    public enum NPCAlignment
    {
        /// <summary>
        /// The neutral.
        /// </summary>
        NEUTRAL = 0,
    
        /// <summary>
        /// The friendly.
        /// </summary>
        FRIENDLY = 1,
    
        /// <summary>
        /// The hostile.
        /// </summary>
        HOSTILE = 2
    }
}
