#region using

using System;
using Common.UI;
using UnityEngine;

#endregion

namespace Game.NPC
{
    /// <summary>
    /// This class defines a line in the frame definition. 
    /// </summary>
    [System.Serializable]
    public struct EncounterDefinitionLine
    {
        /// <summary>
        /// The name of the enemy
        /// </summary>
        public string  enemy;
                    
        /// <summary>
        /// minimum number of enemies to create
        /// </summary>
        public int     minNumber;

        /// <summary>
        /// maximum number of enemies to create
        /// </summary>
        public int     maxNumber;      
    }    

    /// <summary>
    /// Resolved form of a definition line: an enemy id and one concrete count, presumably chosen
    /// between the line's minimum and maximum.
    /// </summary>
    public struct EncounterLine 
    {
        public int enemyNameId;
        public int count;
    }
}
