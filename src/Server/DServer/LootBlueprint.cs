/*
 * Data shapes for the loot blueprint file. A LootBlueprint holds one DungeonLoot per dungeon, and
 * each lists its currency amounts, mana range, items, item and cubelet groups, costumes and
 * unique-item tier range. Json.NET fills them by these member names.
 */
using System;
using System.Collections.Generic;
using Blueprint.Factory;
using Newtonsoft.Json;

namespace Server.DServer
{
    [Serializable]
    public class Currency
    {
        public int id { get; set; }
        public int amount { get; set; }
    }

    [Serializable]
    public class DungeonLoot
    {
        /// <summary>
        /// These two are plain fields, unlike the properties below; Json.NET reads both.
        /// </summary>
        public int mana_min;
        public int mana_max;
        public int dungeon_id                    { get; set; }
        public List<Currency> currencies         { get; set; }
        public List<float> unique_items          { get; set; }
        public List<LootItem> items              { get; set; }
        public List<LootItem> item_groups        { get; set; }
        public List<LootItem> costumes           { get; set; }
        public List<LootItem> unique_item_groups { get; set; }
        public List<LootItem> cubelet_groups     { get; set; }
        public float unique_item_min_tier        { get; set; }
        public float unique_item_max_tier        { get; set; }
    }

    /// <summary>
    /// Blueprint file for loot drops
    /// </summary>
    [Serializable]
    public class LootBlueprint : BlueprintBase
    {
        public DungeonLoot[] dungeons { get; set; }
    }
}
