/*
 * Casts an object to ArenaChestEvent; any other runtime type throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class ArenaChestEventCaster {
        internal static Common.EventManagement.ArenaChestEvent Cast(object value) {
            return (Common.EventManagement.ArenaChestEvent)value;
        }
    }
}
