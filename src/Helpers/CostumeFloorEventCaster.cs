/*
 * Casts an object to CostumeFloorEvent; a mismatched runtime type throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class CostumeFloorEventCaster {
        internal static Common.Dungeon.FloorEvent.CostumeFloorEvent Cast(object value) {
            return (Common.Dungeon.FloorEvent.CostumeFloorEvent)value;
        }
    }
}
