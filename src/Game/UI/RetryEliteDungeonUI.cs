/*
 * A three-button dialog in which each button dispatches an EliteDungeonReviveEvent of the matching
 * type through the global event bus and then closes. DieUIController subscribes when it opens this
 * dialog and acts on the type.
 */
using UnityEngine;

using Common.EventManagement;
using Common.Util;

namespace Game.UI
{
    public class RetryEliteDungeonUI : MonoBehaviour
    {
        public UIButton retry;
        public UIButton worldmap;
        public UIButton back;
        
        void Start()
        {
            // The handlers only dispatch and close; the decision on each option lives with the
            // listener.
            EventDelegate.Add(retry.onClick, RetryDungeon);
            EventDelegate.Add(worldmap.onClick, GoToWorldmap);
            EventDelegate.Add(back.onClick, BackOut);
        }

        void RetryDungeon()
        {
            Raise(EliteDungeonReviveEventType.Retry);
            Close();
        }

        void GoToWorldmap()
        {
            Raise(EliteDungeonReviveEventType.GoToWorldmap);
            Close();
        }

        void BackOut()
        {
            Raise(EliteDungeonReviveEventType.Back);
            Close();
        }

        void Raise(EliteDungeonReviveEventType eliteDungeonReviveEventType)
        {
            Events.Instance.Dispatch(new EliteDungeonReviveEvent(eliteDungeonReviveEventType));
        }

        void Close()
        {
            this.CloseDialogForObject(string.Empty);
        }
    }

    /// <summary>
    /// Carries the chosen option as its event type through the generic base.
    /// </summary>
    public class EliteDungeonReviveEvent : GameEventWithType<EliteDungeonReviveEventType>
    {
        public EliteDungeonReviveEvent(EliteDungeonReviveEventType _type) : base(_type) { }
    }
}
