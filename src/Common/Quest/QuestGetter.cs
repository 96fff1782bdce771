using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Common.Quest
{
    /// <summary>
    /// Receives the full replacement list from each fetch, not a delta.
    /// </summary>
    public delegate void GetQuestCallback( List<QuestInstance> questInstances );
    public partial class QuestGetter
    {
        private GetQuestCallback questCallback;

        private Server.Request currentRequest;

        /// <summary>
        /// Time left before a non-forced request is sent; goes negative once the wait has passed.
        /// With a default of 60 and a last request 40 units ago it returns 20.
        /// </summary>
        public long DurationToWait
        {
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
            if( DateTime.Now.ToUnixTimestamp() - lastRequestTime > m_defaultDurationToWait 
                || force )
            {
                // Cancelling is only tried while the server is ready; otherwise the old handle is
                // just overwritten.
                if( currentRequest != null )
                {
                    if( Server.GameServer.IsReady )
                    {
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
            questCallback( q );

            // Cleared after the callback so the next RequestQuests has nothing to cancel.
            currentRequest = null;
        }

        void OnApplicationFocus()
        {
            RequestQuests( true );
        }
    }
}
