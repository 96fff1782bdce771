/*
 * Describes where a quest applies, either a given dungeon and wing or, through the two flags, any
 * wing or any boss wing. The ids stay -1 unless the JSON sets them.
 */
using System;
using Common.Material;
using Common.Type;
using Common.Util;
using Common.BundleContents;
using Newtonsoft.Json;

namespace Common.Quest
{
    [Serializable]
    public class QuestMetaData
    {
        public bool anyWing;
        public bool anyBossWing;
        public int dungeonId = -1;
        public int wingId = -1;

        bool DungeonMatch(int p_dungeonID, int p_wingID)
        {
            // Needs both ids to be equal; for example, dungeonId 3 and wingId 2 match only (3, 2).
            return dungeonId == p_dungeonID && wingId == p_wingID;
        }

        public bool MatchesWing(int p_dungeonID, int p_wingID)
        {
            return anyWing || DungeonMatch( p_dungeonID, p_wingID );
        }

        public bool MatchesBossWing(int p_dungeonID, int p_wingID)
        {
            return anyBossWing || DungeonMatch( p_dungeonID, p_wingID );
        }

        public bool MatchesDungeon(int p_dungeonID)
        {
            // Either flag matches every dungeon; otherwise only dungeonId is compared and the wing
            // is ignored.
            return anyBossWing || anyWing || dungeonId == p_dungeonID;
        }
    }
}
