/*
 * Returns the object as RequestHandler, or null on type mismatch.
 */
namespace Helpers {
    internal sealed class RequestHandlerCaster {
        internal static Server.DServer.RequestHandler TryCast(object value) {
            return value as Server.DServer.RequestHandler;
        }
    }
}
