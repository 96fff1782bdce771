/*
 * Casts an object to IEventTracker; non-implementing types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class EventTrackerCaster {
        internal static Common.Tracking.IEventTracker Cast(object value) {
            return (Common.Tracking.IEventTracker)value;
        }
    }
}
