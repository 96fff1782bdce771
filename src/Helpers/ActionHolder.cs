namespace Helpers {
    internal sealed class ActionHolder {
        /// <summary>
        /// No callback.
        /// </summary>
        internal static readonly System.Action Value = null;
    }
}
