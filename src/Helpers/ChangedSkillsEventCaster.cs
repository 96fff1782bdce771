/*
 * Casts an object to ChangedSkillsEvent; any other type throws InvalidCastException at run time.
 */
namespace Helpers {
    internal sealed class ChangedSkillsEventCaster {
        internal static Common.Dungeon.FloorEvent.ChangedSkillsEvent Cast(object value) {
            return (Common.Dungeon.FloorEvent.ChangedSkillsEvent)value;
        }
    }
}
