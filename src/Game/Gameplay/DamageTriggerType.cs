/*
 * Two choices of when damage is triggered, valued implicitly 0 and 1, so reordering them changes
 * what serialized values mean.
 */
#region Using

using System;
using Common.UI;
using UnityEngine;
using Common.Util;
using Game.Loot;
using Game.Gameplay;
using Game.AI;
using Game.Core;
using Game.Audio;

#endregion

namespace Game.Gameplay
{
    [Serializable]
    public enum DamageTriggerType
    {
        OnAnimationEnded,
        OnTriggerStart
    }

}
