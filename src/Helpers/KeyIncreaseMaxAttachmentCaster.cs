/*
 * Casts an object to DungeonKeyIncreaseMaxAttachment; any other runtime type throws
 * InvalidCastException at the cast.
 */
namespace Helpers {
    internal sealed class KeyIncreaseMaxAttachmentCaster {
        internal static Common.Messaging.DungeonKeyIncreaseMaxAttachment Cast(object value) {
            return (Common.Messaging.DungeonKeyIncreaseMaxAttachment)value;
        }
    }
}
