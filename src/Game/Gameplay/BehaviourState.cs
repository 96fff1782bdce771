#region Using

using System;

#endregion

namespace Game.Gameplay
{
    /// <summary>
    /// The BehaviourState class is used to indicate what state the object has.
    /// </summary>
  
    [Serializable]
    public enum BehaviourState
    {        
        /// <summary>
        /// Numbers are explicit so serialized values survive reordering; OPEN at zero is the
        /// default.
        /// </summary>
        OPEN      = 0 ,
        
        CLOSED    = 1 ,

        LOOP      = 2 ,

        IDLE      = 3 ,
        
        ACTION    = 4 ,

        START     = 5 ,

        END       = 6 ,

        HIDE      = 7 ,
        
        SHOW      = 8 ,
    }
}
