/*
 * Builds a Jid from a string through Jid's own conversion operator.
 */
namespace Helpers {
    internal sealed class JidConverter {
        internal static Matrix.Jid ToJid(string value) {
            return (Matrix.Jid)value;
        }
    }
}
