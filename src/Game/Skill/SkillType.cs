#region using

using Common.UI;
using UnityEngine;

#endregion

namespace Game.Skill
{
    /// <summary>
    /// The ActiveType at runtime
    /// </summary>  
    public enum SkillType
    {
        /// <summary>
        /// It is used by the actor manually
        /// </summary>
        ACTIVE = 0 ,

        /// <summary>
        /// It is permanently activated once owned
        /// </summary>
        PASSIVE = 1 ,

        /// <summary>
        /// The ultimate skill
        /// </summary>
        ULTIMATE = 2 ,
    }
}
