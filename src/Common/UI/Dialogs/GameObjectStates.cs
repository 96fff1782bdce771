#region Using

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Common.UI.Dialogs
{
    /// <summary>
    /// This class maps an character state to a series of gameObjects so when this state is
    /// set the game objects will be shown
    /// </summary>
    [Serializable]
    public struct GameObjectStates
    {
        /// <summary>
        /// Each entry ties one state to its objects; setting the state shows exactly this list.
        /// </summary>
        public HeroTraitRef.State                  state;
        public List<GameObject>                    gameObjects;
    }
}
