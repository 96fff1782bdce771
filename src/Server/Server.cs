/*
 * Contract for a server connection that sends or queues requests, holds a user id and an auth
 * token, and reports its connection, retry and busy state.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Server
{
    public interface Server
    {
        /// <summary>
        /// Only path and payload are required, and requestType defaults to its enum's zero value.
        /// </summary>
        Request SendRequest(string path, JObject payload, ServerCallback callback = null, RequestType requestType = default(RequestType), ServerCallback errorCallback = null);

        Request SendRequest(Request request);

        void Connect();

        void QueueRequest(Request request);

        void SetUserId(string userId);

        void SetAuthToken(string authToken);

        void Reset();

        bool IsConnected { get; }

        int RetryCount { get; }

        bool IsBusy { get; }
    }
}
