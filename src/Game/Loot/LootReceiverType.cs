#region using

using Common.UI;
using Game.NPC;
using UnityEngine;
using Common.Util;

#endregion

namespace Game.Loot
{
    /// <summary>
    /// The loot receiver types. The types can be "Breakable" and "Monster"
    /// and will differentiate the loot implementation
    /// </summary>
    public enum LootReceiverType
    {
        /// <summary>
        /// Values are explicit and select which loot implementation applies.
        /// </summary>
        BREAKABLE = 0,
        MONSTER = 1,
    }
}
