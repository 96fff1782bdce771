/*
 * Casts an object to MonsterKillEvent; any other runtime type throws InvalidCastException when
 * called.
 */
namespace Helpers {
    internal sealed class MonsterKillEventCaster {
        internal static Common.EventManagement.MonsterKillEvent Cast(object value) {
            return (Common.EventManagement.MonsterKillEvent)value;
        }
    }
}
