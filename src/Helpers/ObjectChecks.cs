namespace Helpers {
    internal sealed class ObjectChecks {
        /// <summary>
        /// Unity's equality: a destroyed object counts as null. With NullValues.DefaultKey it
        /// tells that there is no such object (no player: the village side of the UI).
        /// </summary>
        internal static bool IsGated(UnityEngine.Object a, UnityEngine.Object b) {
            return a == b;
        }
    }
}
