namespace Helpers {
    internal sealed class NullValues {
        /// <summary>
        /// No object (no player, no game manager).
        /// </summary>
        internal static readonly UnityEngine.Object DefaultKey = null;
    }
}
