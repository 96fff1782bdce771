/*
 * An id with a list of float probabilities, the entry that the loot blueprint's lists hold.
 */
using System;
using System.Collections.Generic;

namespace Server.DServer
{
    /// <summary>
    /// Serialized Data of item loot information inside LootBlueprint
    /// </summary>
    [Serializable]
    public class LootItem
    {
        public int id { get; set; }
        public List<float> probability { get; set; }
    }
}
