#region Using

using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Util;

#endregion

namespace Common.UI
{
    /// <summary>
    /// Holds one mapping between a message prefab and a MessageType, that means what prefabs should
    /// be used by what messages.
    /// </summary>
    [Serializable]
    public struct MessagePrefabMapping
    {
        /// <summary>
        /// One prefab can serve several message types; a type listed in more than one mapping is
        /// ambiguous.
        /// </summary>
        public List<MessageUtil.MessageType> types;
        public GameObject messagePrefab;
    }
}
