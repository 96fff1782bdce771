#region using

using System;
using Common.UI;
using UnityEngine;

#endregion

namespace Game.Audio
{
    /// <summary>
    /// The type of sounds that are used.
    /// </summary>

    public enum SoundChannelType
    {            
        /// <summary>
        /// Only the first value is explicit; later channels count up from zero, so inserting one
        /// shifts every following number.
        /// </summary>
        AttackOrHit = 0,                  // Example - Player and enemy and NPC Attack and Damage sounds
        FootSteps,                        // Example - Player and enemy movement sounds
        NPCVoice,                         // Example - NPC speaking sounds  
        Effect,                           // Example - In app Pop up and Environment related sounds
        UI,                               // Example - Sound that is not a part of the environment
        Ambient,                          // Example - Environment sounds
        Music,                            // Example - Background/ambient sounds related to the story narrative 
        /// <summary>
        /// Kept in sequence after Music; moving it renumbers later channels.
        /// </summary>
        NPCVoiceEngage,
        HeroVoice,                        // Example - Player character (hero) speaking sounds	
        /// <summary>
        /// Channels are numbered by position, so new ones belong at the end.
        /// </summary>
        DamageEffectMagic,                // Example - Different sound for every ability attack
        DungeonMisc,                      // Example - Different sounds used exclusively for dungeons
    }
}
