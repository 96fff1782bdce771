namespace Helpers {
    internal sealed class TransformHolder {
        /// <summary>
        /// No parent: an object put under it stands at the top of the scene.
        /// </summary>
        internal static readonly UnityEngine.Transform Root = null;
    }
}
