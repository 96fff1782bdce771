/*
 * Loads enemy group blueprints from the "NPC/EnemyGroups" key and turns a group id plus a
 * difficulty budget into monster counts. Each group lists monster ids with integer weights.
 * PickMonsterCounts builds a weighted picker from them and keeps drawing monsters, looking up each
 * one's difficulty in the NPC factory, until the budget is spent.
 */
using Blueprint.Factory;
using Common.Util;
using Common;
using Game.NPC;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.NPC
{
    [System.Serializable]
    public class EnemyGroupInfoEntry
    {
        public int monsterId;
        public int quantifier;
    }

    [System.Serializable]
    public class EnemyGroupInfo : BlueprintBase
    {
        public EnemyGroupInfoEntry[] members;
    }

    public class EnemyGroups : BlueprintLoader
    {
        public EnemyGroups() : base()
        {
        }

        public override string GetBlueprintKey()
        {
            return "NPC/EnemyGroups";
        }

        protected override BlueprintBase ParseBlueprint(JObject jsonObject)
        {
            return jsonObject.ToObject<EnemyGroupInfo>();
        }

        /// <summary>
        /// Draws monsters until groupRank reaches zero or below, so the last pick may overshoot the
        /// budget. For example, a budget of 5 with monsters of difficulty 2 yields three picks (5,
        /// 3, 1, then -1). A budget of zero or less returns an empty map.
        /// </summary>
        public Dictionary<int, int> PickMonsterCounts(int groupId, float groupRank)
        {
            Dictionary<int, int> returnValues = new Dictionary<int, int>();

            EnemyGroupInfo groupInfo = (EnemyGroupInfo)GetBlueprint(groupId);

            WeightedMonsterPicker picker = new WeightedMonsterPicker(groupInfo.members);

            while (groupRank > 0)
            {
                int pickedMonsterId = picker.PickMonster();
                NPCInfo info = (NPCInfo)(Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(pickedMonsterId));
                float rank = info.CalculateDifficulty();

                if (returnValues.ContainsKey(pickedMonsterId))
                {
                    returnValues[pickedMonsterId]++;
                }
                else
                {
                    returnValues.Add(pickedMonsterId, 1);
                }

                groupRank -= rank;
            }

            return returnValues;
        }

        private sealed class WeightedMonsterPicker
        {
            private int totalQuantifier;
            private Dictionary<int, int> monstersQuantifiers = new Dictionary<int, int>();

            /// <summary>
            /// Dictionary.Add throws on a duplicate key, so each monster id may appear only once
            /// per group.
            /// </summary>
            public WeightedMonsterPicker(EnemyGroupInfoEntry[] entries)
            {
                foreach (var entry in entries)
                {
                    monstersQuantifiers.Add(entry.monsterId, entry.quantifier);
                    totalQuantifier += entry.quantifier;
                }
            }

            public int PickMonster()
            {
                // Range with ints excludes the upper bound, so rand lies in 0 to total-1.
                // Subtracting weights in turn lands it in one entry's slice: weights 3 and 1 give
                // the first id for 0-2 and the second for 3.
                int rand = UnityEngine.Random.Range(0, this.totalQuantifier);
                foreach (var entryQuantifier in monstersQuantifiers)
                {
                    rand -= entryQuantifier.Value;
                    if (rand < 0)
                    {
                        return entryQuantifier.Key;
                    }
                }
                return 0;
            }
        }
    }
}
