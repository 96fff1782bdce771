/*
 * Looks up the GUIStyle named by the string in Unity's current GUI skin.
 */
namespace Helpers {
    internal sealed class StringGUIStyleConverter {
        internal static UnityEngine.GUIStyle ToGUIStyle(string value) {
            return (UnityEngine.GUIStyle)value;
        }
    }
}
