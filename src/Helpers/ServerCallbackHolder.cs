namespace Helpers {
    internal sealed class ServerCallbackHolder {
        /// <summary>
        /// No error callback: a failed request goes to the server's common error handling.
        /// </summary>
        internal static readonly Server.ServerCallback Value = null;
    }
}
