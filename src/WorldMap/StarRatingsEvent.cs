/*
 * Event that StarRatings dispatches when its ratings are initialized or updated.
 */
using Common.EventManagement;

namespace WorldMap
{
    public class StarRatingsEvent : GameEventWithType<StarRatingsEventType>
    {
        public StarRatingsEvent(StarRatingsEventType eventType) : base(eventType) { }
    }
}
