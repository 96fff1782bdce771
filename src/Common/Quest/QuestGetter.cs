/*
 * Fetches the quest list from the game server, turns the JSON answer into quest objects and hands
 * them to the callback given at construction. RequestQuests sends only when the wait period has
 * passed or the call is forced, and cancels a request still in flight before sending a new one.
 * The answer handler deserializes, calls the callback, then clears the stored request.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Common.Quest
{
    public partial class QuestGetter
    {
        private GetQuestCallback questCallback;

        private Server.Request currentRequest;

        public long DurationToWait
        {
            // Wait minus time since the last request, in the units ToUnixTimestamp returns; for
            // example, with wait 60, last request 1000 and now 1030, this gives 30, and it turns
            // negative once the wait has passed.
            get { return m_defaultDurationToWait - ( DateTime.Now.ToUnixTimestamp() - lastRequestTime ); }
        }
        private long m_defaultDurationToWait;
        private long lastRequestTime;

        public QuestGetter( GetQuestCallback _callback )
        {
            questCallback = _callback;
        }

        public void RequestQuests( bool force = false )
        {
            // The comparison is strict: with wait 60 and last request 1000, a call at 1060 sends
            // nothing and one at 1061 sends; force skips the check.
            if( DateTime.Now.ToUnixTimestamp() - lastRequestTime > m_defaultDurationToWait 
                || force )
            {
                if( currentRequest != null )
                {
                    if( Server.GameServer.IsReady )
                    {
                        // The old request is cancelled only when the server reports ready;
                        // otherwise the assignment below just drops the reference to it.
                        Server.GameServer.Cancel( currentRequest );
                    }
                }

                currentRequest = Server.GameServer.Send(
                             ScriptLocalization.content_quest_path,
                            null,
                            GetQuestRequesCallback );
            }
        }

        private void GetQuestRequesCallback( JObject result )
        {  
            List<QuestInstance> q = DeserializeQuestInstances( result );
            // The callback runs before currentRequest is cleared.
            questCallback( q );

            currentRequest = null;
        }

        /// <summary>
        /// The answer lists the quests under their type's name ("story", "daily"); the type is
        /// not in a quest's own JSON, so it is set here.
        /// </summary>
        public List<QuestInstance> DeserializeQuestInstances( JObject result )
        {
            List<QuestInstance> quests = new List<QuestInstance>();
            foreach( QuestType type in Enum.GetValues( typeof( QuestType ) ) )
            {
                // The key is the enum name in lower case; a missing key, or one that is not an
                // array, is skipped.
                JArray list = result[type.ToString().ToLower()] as JArray;
                if( list == null )
                {
                    continue;
                }
                foreach( JToken token in list )
                {
                    QuestInstance quest = token.ToObject<QuestInstance>();
                    quest.questType = type;
                    quests.Add( quest );
                }
            }
            return quests;
        }

        void OnApplicationFocus()
        {
            // Forces a fresh request on focus, whatever the remaining wait.
            RequestQuests( true );
        }
    }
}
