#region Using

using System;
using UnityEngine;

#endregion

namespace Common.UI.LayoutData
{
    /// <summary>
    /// Class that holds the information how to resize a control for a specific
    /// layout resolution
    /// </summary>
    [System.Serializable]
    public struct WidthEntry
    {
        /// <summary>
        /// Each entry gives a control's size for one layout; width and height are plain pixel
        /// integers.
        /// </summary>
        public UI_LAYOUT  layout;
        public int        width;
        public int        height;
    }
}
