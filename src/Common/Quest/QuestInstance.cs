/*
 * Holds one quest as read from the server JSON: its objective, metadata about where it applies and
 * its reward bundle, plus client-side state for its type and whether it is new. Its methods pass
 * work on to the objective and the metadata. The location checks never match a quest whose
 * objective is already complete.
 */
using System;
using Common.Material;
using Common.Type;
using Common.Util;
using Common.BundleContents;
using Newtonsoft.Json;
using UnityEngine;

namespace Common.Quest
{
    [Serializable]
    public class QuestInstance : TypeBase
    {
        /// <summary>
        /// Not read from JSON; the deserializer sets it from the key the quest was listed under.
        /// </summary>
        [JsonIgnore]
        public QuestType questType { get; set; }
        public QuestObjective objective;
        public QuestMetaData metaData = new QuestMetaData();
        public BundleContents.BundleContent bundle_content;
        /// <summary>
        /// Set to true by QuestList when a NewQuest message refers to this quest's type id.
        /// </summary>
        public bool IsNew { get; set; }

        public string GetLocalizedName()
        {
            // The text key is the lower-cased idString; the description key adds DescSuffix to it.
            return LocaUtil.GetText(this.idString.ToLower());
        }
        
        public string GetLocalizedDescription()
        {
            return LocaUtil.GetText(this.idString.ToLower() + LocaUtil.DescSuffix);
        }

        public string GetObjectiveText()
        {
            return objective.ToString();
        }

        public string GetObjectiveSummary()
        {
            return this.objective.GetProgressText();
        }

        public Currency[] GetBundleCurrencies()
        {
            return this.bundle_content.currencies;
        }

        public bool IsObjectiveCompleted()
        {
            return this.objective.IsComplete();
        }

        public void ActivateObjective()
        {
            // Passes this instance to the objective's subscription.
            objective.SubscribeEvents(this);
        }

        public void DeactivateObjective()
        {
            objective.UnsubscribeEvents();
        }  

        public bool IsInWing(int p_dungeonID, int p_wingID)
        {
            // A completed quest never matches, whatever its metadata says.
            return !IsObjectiveCompleted() && 
                   metaData.MatchesWing( p_dungeonID, p_wingID );
        }
          
        public bool IsInBossWing(int p_dungeonID, int p_wingID)
        {
            return !IsObjectiveCompleted() && 
                   metaData.MatchesBossWing( p_dungeonID, p_wingID );
        }
        
        public bool MatchesDungeonAndDifficulty(int _dungeonId, int _wingId)
        {
            // A second argument of -1 matches any difficulty; otherwise it is compared with
            // objective.difficulty, so with dungeonId 5 on an unfinished quest, (5, -1) returns
            // true.
            bool _matchsDifficulty = (_wingId == -1 || 
                                     _wingId == this.objective.difficulty);
    
            bool _result = _matchsDifficulty && 
                           !IsObjectiveCompleted() &&
                           metaData.MatchesDungeon(_dungeonId);
        
            return _result;
        }
    }
}
