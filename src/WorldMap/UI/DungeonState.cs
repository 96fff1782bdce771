/*
 * Lists five display states of a world-map dungeon, from Locked to ExpandedStarRating.
 */
using UnityEngine;

using Common.UI.Manager;

namespace WorldMap.UI
{
    public enum DungeonState
    {
        Locked,
        Unlockable,
        Unlocked,
        Expanded,
        ExpandedStarRating
    }
}
