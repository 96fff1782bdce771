/*
 * Returns GameEvent's runtime type handle; Type.GetTypeFromHandle recovers the matching Type
 * object.
 */
namespace Helpers {
    internal sealed class GameEventTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(Common.EventManagement.GameEvent).TypeHandle;
        }
    }
}
