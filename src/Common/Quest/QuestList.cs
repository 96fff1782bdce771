/*
 * Keeps the client's current quest list, replaces it from server answers and refreshes it on
 * message events, and decides which quest dialog to show. Initialize must run first: it fills the
 * list from a JSON result, subscribes to message and dialog events and marks the list ready;
 * Unsubscribe removes both listeners. Each new list deactivates the old objectives, activates the
 * new unfinished ones unless completed quests are hidden, rebuilds the id index, marks new quests
 * and raises QuestsChanged. Dialogs are shown one at a time in priority order, and when one cannot
 * be shown, m_bNeedsSettle makes the dialog-destroyed handler try again.
 */
using System;
using System.Collections.Generic;
using Server;
using Newtonsoft.Json.Linq;
using Game.Core;
using Common.Messaging;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;
using UnityEngine;

namespace Common.Quest
{
    public class QuestList
    {
        /// <summary>
        /// Called with the whole current list after each replacement and after quest-related
        /// messages.
        /// </summary>
        public GetQuestCallback QuestsChanged;

        private QuestGetter questGetter;
        private List<QuestInstance> currentQuests;
        /// <summary>
        /// Maps a type id to the first quest in the list with that id; later quests with the same
        /// id are left out.
        /// </summary>
        private Dictionary<int, QuestInstance> currentQuestsDictIdIndex;

        /// <summary>
        /// While true, ProcessDialogs returns at once and canShowQuests is false.
        /// </summary>
        private bool m_bSuspended;
        /// <summary>
        /// Set when a dialog is owed but cannot be shown yet, and kept while a story reward is
        /// shown; cleared only when ShowNextQuestDialog finds nothing left.
        /// </summary>
        private bool m_bNeedsSettle;
        /// <summary>
        /// While true, objectives stay unsubscribed, both in SetCompletedHidden and when a new list
        /// arrives.
        /// </summary>
        private bool m_bCompletedHidden;
        private bool m_bInitialized;

        public QuestList()
        {
            // The getter's answers go straight into SetQuestInstances.
            questGetter = new QuestGetter( SetQuestInstances );
        }

        public void Initialize( JObject p_result )
        {
            // SetQuestInstances may reach ProcessDialogs here, but canShowQuests stays false until
            // m_bInitialized is set below, so any dialog is put off through m_bNeedsSettle.
            SetQuestInstances( questGetter.DeserializeQuestInstances( p_result ) );

            ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>( HANDLE_MESSAGE_RESPONSE );
            ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>( OnDialogHandler );

            m_bInitialized = true;
        }

        public void Unsubscribe()
        {
            // The null checks let this run after the managers are gone.
            if ( ObjectManagerHub.Instance.MessageManager != null )
            {
                ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>( HANDLE_MESSAGE_RESPONSE );
            }

            if ( ObjectManagerHub.Instance.DialogManager != null )
            {
                ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>( OnDialogHandler );
            }
        }

        private void getLatestQuests( bool p_force = false )
        {
            questGetter.RequestQuests( p_force );
        }

        public List<QuestInstance> GetQuests()
        {
            // Returns the live list, not a copy, and null before the first list is set.
            return currentQuests;
        }

        public List<QuestInstance> GetQuestsByType( QuestType p_questType )
        {
            List<QuestInstance> questInstances = new List<QuestInstance>();

            foreach(QuestInstance instance in currentQuests)
            {
                if(instance.questType == p_questType)
                {
                    questInstances.Add( instance );
                }
            }

            return questInstances;
        }

        public long GetRemainingCooldown()
        {
            return questGetter.DurationToWait;
        }

        private static string dailyQuestSeenKey = GameConstants.Suffix_Daily_Quest_Seen + "1";

        public void SetSuspended( bool _isSuspended )
        {
            m_bSuspended = _isSuspended;
            // Resuming tries at once to show pending dialogs; suspending makes this call return
            // immediately.
            ProcessDialogs();
        }

        public void SetCompletedHidden( bool _isCompletedHidden )
        {
            m_bCompletedHidden = _isCompletedHidden;

            if ( currentQuests != null )
            {
                foreach ( QuestInstance instance in currentQuests )
                {
                    // Unhiding activates every quest, completed ones included, while
                    // SetQuestInstances skips completed quests.
                    if ( m_bCompletedHidden )
                    {
                        instance.DeactivateObjective();
                    }
                    else
                    {                        
                        instance.ActivateObjective();
                    }
                }
            }
        }

        public void ProcessDialogs()
        {
            if( m_bSuspended )
                return;

            if (!canShowQuests())
            {
                m_bNeedsSettle = true;
            }
            else
            {
                ShowNextQuestDialog();
            }
        }

        private void ShowNextQuestDialog()
        {
            // Priority: an unread story reward, then a new story quest, then unread daily rewards
            // or new dailies. For a story reward the flag stays set, so the next dialog destroyed
            // runs this again and can show the next item.
            if (ContainsNewStoryQuestRewards())
            {
                m_bNeedsSettle = true;
                StoryQuestPopup();
            }
            else if (ContainsNewQuests(QuestType.Story))
            {
                NewStoryQuestInstancePopup();
            }
            else if (ContainsNewDailyQuestRewards() ||
                ContainsNewQuests(QuestType.Daily))
            {
                DailiesSettle();
            }
            else
            {
                // Nothing is left to show, so destroyed dialogs stop triggering it.
                m_bNeedsSettle = false;
            }
        }

        private bool canShowQuests()
        {
            bool _retVal = false;

            if ( !m_bSuspended )
            {
                if ( m_bInitialized )
                {
                    // True only when not suspended, initialized, some dialog is on top, the
                    // preloader is not open and a game manager instance exists.
                    if ( ObjectManagerHub.Instance.DialogManager.GetTopDialogType() != DIALOG_TYPE.NONE )
                    {
                        if ( !ObjectManagerHub.Instance.DialogManager.IsDialogOpen( DIALOG_TYPE.PRELOADER ) )
                            _retVal = GameManagerBase.GetInstance() != null;
                    }
                }
            }

            return _retVal;
        }

        private void SetQuestInstances( List<QuestInstance> questInstances )
        {
            if ( currentQuests != null )
            {
                // Old objectives are unsubscribed before the list is replaced, so they do not keep
                // listening.
                currentQuests.ForEach(q => q.DeactivateObjective());
            }

            currentQuests = questInstances;
            currentQuests.ForEach( q =>
            {
                // Completed quests stay inactive.
                if ( !m_bCompletedHidden && !q.IsObjectiveCompleted() )
                {
                    q.ActivateObjective();
                }
            } );

            currentQuestsDictIdIndex = new Dictionary<int, QuestInstance>();

            foreach(QuestInstance _instance in currentQuests)
            {
                // With two quests of type id 7, only the first goes into the index.
                if ( !currentQuestsDictIdIndex.ContainsKey( _instance.GetTypeId() ) )
                {
                    currentQuestsDictIdIndex.Add(_instance.GetTypeId(), _instance);
                }
            }

            // The index must be built first, because the daily check looks up quests by id.
            // The daily check sets the new flags, which the rows that QuestsChanged fills show.
            CheckForDailyQuestCompletion();
            CheckForNewQuests();
        }

        private void HANDLE_MESSAGE_RESPONSE(MessageEvent inEvent)
        {
            // Only processed messages are handled; others are ignored.
            if ( inEvent.EventType == MessageEventType.Processed )
            {
                switch ( inEvent.message.GetMessageType() )
                {
                    case MessageUtil.MessageType.NewQuest:
                    case MessageUtil.MessageType.DailyQuestsCompletedReward:
                    case MessageUtil.MessageType.DailyQuestReward:
                        // Listeners see the list before any dialog is chosen.
                        CheckForNewQuests();
                        ProcessDialogs();
                    break;
                    case MessageUtil.MessageType.StoryQuestReward:
                        ProcessDialogs();
                        // Shows dialogs, then forces a refetch that skips the wait; its answer
                        // runs SetQuestInstances again.
                        getLatestQuests( true );
                    break;
                }
            }
        }

        private void CheckForNewQuests()
        {
            if(QuestsChanged != null)
            {
                QuestsChanged( GetQuests() );
            }
        }

        private void OnDialogHandler( DialogEvent p_dEvent )
        {
            // Retries after any dialog is destroyed, but only when a dialog is owed and can now be
            // shown.
            if (p_dEvent.EventType == DialogEventType.Destroyed)
            {
                if (m_bNeedsSettle)
                {
                    if (canShowQuests() )
                    {
                        ProcessDialogs();
                    }
                }
            }
        }

        /// <summary>
        /// A quest's reward waits to be shown.
        /// </summary>
        public bool HasQuestJustBeenCompleted()
        {
            return ContainsNewStoryQuestRewards() || ContainsNewDailyQuestRewards();
        }

        private bool ContainsNewDailyQuestRewards()
        {
            return ContainsRewardType( MessageUtil.MessageType.DailyQuestReward );
        }

        private bool ContainsNewStoryQuestRewards()
        {
            return ContainsRewardType( MessageUtil.MessageType.StoryQuestReward );
        }

        private bool ContainsRewardType( MessageUtil.MessageType p_messageType )
        {
            // True if any message of this type is unread; with no messages it returns false.
            List<Message> newrewards = MessageUtil.GetMessagesOfType( p_messageType );

            foreach ( Message m in newrewards )
            {
                if ( !m.IsRead() )
                {
                    return true;
                }
            }

            return false;
        }

        private void NewStoryQuestInstancePopup()
        {
            ObjectManagerHub.Instance.DialogManager.ShowDialog( DIALOG_TYPE.QUEST_DIALOG, null, true );
        }

        private void StoryQuestPopup()
        {
            ObjectManagerHub.Instance.DialogManager.ShowDialog( DIALOG_TYPE.QUEST_REWARDS_DIALOG, null, true );
        }

        private void DailiesSettle()
        {
            ObjectManagerHub.Instance.DialogManager.ShowDialog( DIALOG_TYPE.DAILY_QUEST_UPDATE_UI, null, true );
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound( Game.Audio.SoundEffectType.UIJingleQuestCompleted, Vector3.zero, Game.Audio.SoundChannelType.UI );
        }

        private void CheckForDailyQuestCompletion()
        {
            // Because of short-circuiting, when DailiesReset returns true, canCompleteDailyQuest
            // is not called, so the IsNew flags are not set in that pass.
            if ( DailiesReset() ||
                canCompleteDailyQuest() )
            {
                ProcessDialogs();
            }
        }

        private bool DailiesReset()
        {
            bool _reset = false;
            
            // This is the local clock, despite the variable's name.
            DateTime serverTime = DateTime.Now;

            if(PlayerPrefsUtil.HasKey( dailyQuestSeenKey ))
            {
                DateTime lowestDateTime;

                if(DateTime.TryParse( PlayerPrefsUtil.GetString( dailyQuestSeenKey ), out lowestDateTime ))
                {
                    // Resets when the stored calendar day differs from today, for example stored
                    // yesterday 23:59 and now 00:01; a value that does not parse gives no reset.
                    _reset = lowestDateTime.Date != serverTime.Date;
                }
            }
            else
            {
                // A first run with no stored value counts as a reset.
                _reset = true;
            }

            // Overwritten on every call, so a second call on the same day returns false.
            PlayerPrefsUtil.SetString( dailyQuestSeenKey, serverTime.ToString() );
            
            return _reset;
        }

        private bool canCompleteDailyQuest()
        {
            bool matchingMessageFound = false;

            foreach ( Message m in MessageUtil.GetMessagesOfType( MessageUtil.MessageType.NewQuest ) )
            {
                // The message's quest_instance_id is looked up among the type ids in the index;
                // ids not in the list are ignored.
                int questId = m.GetData<int>( "quest_instance_id" );

                QuestInstance q;

                if ( currentQuestsDictIdIndex.TryGetValue( questId, out q ) )
                {
                    // Only ClearNewQuests sets this back to false.
                    q.IsNew = true;
                    matchingMessageFound = true;
                }
            }

            return matchingMessageFound;
        }

        private bool ContainsNewQuests( QuestType p_questType )
        {
            // Expects currentQuests to be set; a quest counts only if it has this type and IsNew.
            foreach(QuestInstance instance in currentQuests)
            {
                if(instance.questType == p_questType)
                {
                    if(instance.IsNew)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes only the messages whose quest is in the current list and of the given type;
        /// the others stay for a later pass.
        /// </summary>
        public void ClearNewQuests( QuestType p_questType )
        {
            foreach ( Message m in MessageUtil.GetMessagesOfType( MessageUtil.MessageType.NewQuest ) )
            {
                int questId = m.GetData<int>( "quest_instance_id" );

                QuestInstance q;

                // Messages for unknown ids or other types stay undeleted.
                if ( currentQuestsDictIdIndex.TryGetValue( questId, out q ) && q.questType == p_questType )
                {
                    q.IsNew = false;
                    m.Delete();
                }
            }
        }
    }
}
