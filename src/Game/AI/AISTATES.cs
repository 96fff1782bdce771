#region using

using Game.Loot;
using UnityEngine;

#endregion

namespace Game.AI
{
	/// <summary>
    /// The different states that an agent can be in
    /// </summary>
	
    public enum AISTATES
    {
      /// <summary>
      /// IDLE is zero, so an agent with an unset state starts idle.
      /// </summary>
      IDLE           = 0,
      
      WANDER         = 1,

      ATTACK         = 2,

      DIE            = 3,      
    }
}
