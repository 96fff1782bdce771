namespace Helpers {
    internal sealed class MonsterKillEventCaster {
        /// <summary>
        /// Throws InvalidCastException for any other floor event type.
        /// </summary>
        internal static Common.Dungeon.FloorEvent.MonsterKillEvent Cast(object value) {
            return (Common.Dungeon.FloorEvent.MonsterKillEvent)value;
        }
    }
}
