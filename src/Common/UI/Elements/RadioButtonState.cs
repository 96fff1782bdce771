#region using

using Common.UI;
using UnityEngine;

#endregion

namespace Common.UI.Elements
{
    /// <summary>
    /// Off is zero, so an unset field reads as off.
    /// </summary>
    public enum RadioButtonState
    {
        /// <summary>
        /// The off.
        /// </summary>
        Off = 0 ,
    
        /// <summary>
        /// The on.
        /// </summary>
        On = 1
    }
}
