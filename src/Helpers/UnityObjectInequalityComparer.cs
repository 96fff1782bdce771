namespace Helpers {
    internal sealed class UnityObjectInequalityComparer {
        /// <summary>
        /// Unity's inequality: a destroyed object counts as null.
        /// </summary>
        internal static bool AreUnityObjectsNotEqual(UnityEngine.Object a, UnityEngine.Object b) {
            return a != b;
        }
    }
}
