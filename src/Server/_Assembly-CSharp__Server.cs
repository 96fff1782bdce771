/*
 * Routes all game-server traffic through one static facade backed by a single queued HTTP client,
 * and defines the request objects it carries. GameServer keeps a hidden, persistent GameObject
 * whose Update drives the client every frame, so Create must run before requests are processed.
 * RemoteServer holds a FIFO queue and sends one request at a time, first queuing a config request
 * whose answer sets the URL, version, encryption and timeout, then fires the init callback.
 * Request carries the command, payload, callbacks and the retry identity that persistent requests
 * send with them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Common.Util;
using Logger = Common.Util.Logger;

namespace Server
{
    /// <summary>
    /// servers entry point with embedded server singleton
    /// </summary>
    public class GameServer : MonoBehaviour
    {
        /// <summary>
        /// Shared client used by every static method; null until Init runs and again after Reset,
        /// which is what IsReady reports.
        /// </summary>
        static private Server mServer = null;
        static private GameObject mGameObject = null;
        /// <summary>
        /// Invoked from Update on every frame in which the client has nothing in progress or
        /// queued, not just once.
        /// </summary>
        static RequestsFinishedCallback mRequestsFinishedCallback = null;
        /// <summary>
        /// One-shot callback: InitDone invokes it once and then clears it.
        /// </summary>
        static RequestsFinishedCallback mRequestInitFinishedCallback = null;

        public static bool IsReady { get { return mServer != null; } }
        /// <summary>
        /// Reads through to the client without a null check, so it needs IsReady to be true first.
        /// </summary>
        public static bool IsBusy { get { return mServer.IsBusy; } }
        /// <summary>
        /// Returns the version number the config answer delivered, or -1 until that answer arrives.
        /// </summary>
        public static int StaticDataVersion { get { return mServer.RetryCount; } }

        public static Action<bool> OnPause;

        #region facade implementation
        /// <summary>
        /// Queues the config request by constructing the remote client; Create must already have
        /// run, or no Update drives the queue and the callback never fires.
        /// </summary>
        public static void Init(RequestsFinishedCallback callback)
        {
            mRequestInitFinishedCallback = callback;
            Init(new RemoteServer());
        }

        /// <summary>
        /// Builds the host object and swaps in an offline client with a fixed user id, skipping the
        /// config round trip.
        /// </summary>
        public static void CreateDummyServer()
        {
            Create();
            Init(new DummyServer());
            mServer.SetUserId("dummy");
        }

        public static void Create()
        {
            Logger.Log("Create()", LoggerCategory.COMMUNICATION);
            // A second call leaves the existing object in place and only logs an error.
            if (mGameObject == null)
            {
                // Create singleton gameobject
                mGameObject = new GameObject("ServerSingletonGameObject");
                GameServer server = mGameObject.AddComponent<GameServer>(); // run updates
                // Gives coroutines a host that stays alive with this object.
                mGameObject.AddComponent<Invoker>().Init(); // Handy invoker class to make the CoRoutines run on the other objects too

                // Keeps the host across scene loads, so it lives until Shutdown destroys it.
                GameObject.DontDestroyOnLoad(mGameObject); // keep the object indefinitly
            }
            else
            {
                Logger.LogError("Singleton gameobject already created", LoggerCategory.COMMUNICATION);
            }
        }

        private static void  Init(Server newServer)
        {
            Logger.Log("Init()", LoggerCategory.COMMUNICATION);
           
            // Resets any previous client first, which also drops the finished-listener, so
            // listeners must be registered again after each Init.
            if (mServer != null)
            {
                Reset();
            }

            mServer = newServer;
        }

        public static void InitDone()
        {
            // Clearing after the call keeps a later InitDone from firing it twice.
            if (mRequestInitFinishedCallback != null)
            {
                mRequestInitFinishedCallback();
                mRequestInitFinishedCallback = null;
            }
        }

        public static Request Send(Request request)
        {
            Logger.Log("GameServer::send(" + request.Command + ")", LoggerCategory.COMMUNICATION);
            return GetInstance().SendRequest(request);
        }

        public static Request Send(string command, JObject payload, ServerCallback callback = null, RequestType requestType = RequestType.Normal, ServerCallback errorCallback = null)
        {
            return GetInstance().SendRequest(command, payload, callback, requestType, errorCallback);
        }

        /// <summary>Sends the command as a request that shows the indicator or not (Request.IsShowIndicator).</summary>
        public static Request Send(string command, JObject payload, ServerCallback callback, RequestType requestType, bool showIndicator)
        {
            // This Request overload supplies no error callback, so errors take the default path in
            // TryHandleError.
            return Send(new Request(command, payload, callback, requestType, showIndicator));
        }

        /// <summary>
        /// Cancels rather than queues: a null argument targets the request currently in flight.
        /// </summary>
        public static void Cancel(Request request = null)
        {
            GetInstance().QueueRequest(request);
        }

        public static void SetUserId(string userId)
        {
            GetInstance().SetUserId(userId);
        }

        public static void SetSessionToken(string sessionToken)
        {
            GetInstance().SetAuthToken(sessionToken);
        }

        /// <summary>
        /// Pumps the client once per frame; this is the only place queued requests get sent and
        /// responses processed.
        /// </summary>
        private void Update()
        {
            if (IsReady)
            {
                mServer.Connect();

                if (mRequestsFinishedCallback != null)
                {
                    if (!mServer.IsConnected)
                    {
                        mRequestsFinishedCallback();
                    }
                }
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (OnPause != null)
            {
                OnPause(paused);
            }
        }

        public static void Shutdown()
        {
            Logger.Log("Shutdown()", LoggerCategory.COMMUNICATION);
            // Unity then calls OnDestroy, which resets the client and clears the listener.
            GameObject.Destroy(mGameObject);
            mGameObject = null;
        }

        public static void Reset()
        {
            Logger.Log("Reset()", LoggerCategory.NO_CATEGORY);
            if (mServer != null)
            {
                mServer.Reset();
            }
            mServer = null;
            mRequestsFinishedCallback = null;
        }

        /// <summary>
        /// CheckServer only logs, so callers still receive null when Init has not run.
        /// </summary>
        private static Server GetInstance()
        {
            CheckServer();
            return mServer;
        }

        public static UpdateAgent CreateUpdateAgent()
        {
            // Components land on the persistent host, so they survive scene loads too and are
            // destroyed with it on Shutdown.
            return mGameObject.AddComponent<UpdateAgent>();
        }

        public static T AddComponent<T>() where T : MonoBehaviour
        {
            return mGameObject.AddComponent<T>();
        }

        private static void CheckServer()
        {
            if (mServer == null)
            {
                Logger.LogError("Server object does not exist", LoggerCategory.COMMUNICATION);
            }
        }

        /// <summary>
        /// Tears down the client whenever the host goes away, including through Shutdown.
        /// </summary>
        private void OnDestroy()
        {
            Logger.Log("OnDestroy()", LoggerCategory.COMMUNICATION);
            Reset();
        }

        public static void RegisterRequestsFinishedListener(RequestsFinishedCallback callback)
        {
            // Replaces any earlier listener; only one is kept at a time.
            mRequestsFinishedCallback = callback;
        }

        #endregion
    }

    /// <summary>
    /// Server object that communicates with the server
    /// </summary>
    public class RemoteServer : Server
    {
        /// <summary>
        /// Default timeout in seconds; the config answer overwrites it with the server_timeout_time
        /// setting.
        /// </summary>
        static float mMaxRequestTime = 15.0f; // seconds

        #region private members
        /// <summary>
        /// The environment variable, when set, wins over the built-in default; a non-empty url in
        /// the config answer replaces either.
        /// </summary>
        private string mBaseURL = System.Environment.GetEnvironmentVariable(ObjectManagerHub.ServerUrlSetting) ?? "http://gameserver.example/";
        private List<Request> mRequests = new List<Request>();
        private CurrentRequest mCurrentRequest = new CurrentRequest();
        private string mSessionToken = string.Empty;
        private string mUserId = string.Empty;
        /// <summary>
        /// Stays -1 until the config answer is read.
        /// </summary>
        private int mEngineVersion = -1;
        
        #endregion

        #region construction
        public RemoteServer()
            : base()
        {
            Logger.Log(string.Format("C# Engine Initialization started. time: {0}", Time.realtimeSinceStartup), LoggerCategory.INIT);
            // Only queues the request; it goes out on the first Connect call from
            // GameServer.Update.
            RequestEngineConfig();
        }
        #endregion

        #region public members

        public static float MaxRequestTime { get { return mMaxRequestTime; } }
        public int RetryCount { get { return mEngineVersion; } }
        public bool IsBusy { get { return mCurrentRequest.InProgress; } }
        /// <summary>
        /// True while a request is in flight or any are queued; GameServer.Update treats false as
        /// all requests finished.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (!mCurrentRequest.InProgress)
                {
                    return mRequests.Count > 0;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

        #region implemented members of Server

        /// <summary>
        /// Requests the engine config.
        /// </summary>
        private void RequestEngineConfig()
        {
            JObject payload = new JObject();
            payload.Add("version", 8);

            // The returned request is not kept; completion arrives only through
            // OnEngineConfigReceived.
            Request request = SendRequest("config", payload, OnEngineConfigReceived, RequestType.Normal, null);
        }

        /// <summary>
        /// Called when engine config returned
        /// </summary>
        /// <param name="message">config message</param>
        private void OnEngineConfigReceived(JObject message)
        {
            Logger.Log(string.Format("C# Engine Initialization done. time: {0}", Time.realtimeSinceStartup), LoggerCategory.INIT);
            // An empty or missing url keeps the current base URL.
            string ServerUrl = message.Value<string>("url");
            if (!string.IsNullOrEmpty(ServerUrl))
            {
                mBaseURL = ServerUrl;
                Logger.Log("Server url: " + mBaseURL, LoggerCategory.INIT);
            }

            mEngineVersion = message.Value<int>("version");
            
            // The current-request handler receives the version here so later requests can use it.
            mCurrentRequest.SetClientVersion(mEngineVersion);

            Android.XigncodeBinding.SetGameServer(message.Value<string>("xigncode_server"));

            // The rest of this method reads ClientConfig, so it must be set before the lookups
            // below.
            ClientConfig.Set(message.Value<JObject>("client_config"));

            // The encryption provider is replaced only when the flag is set; otherwise DoSend
            // keeps using whatever provider the handler already holds.
            if (Convert.ToBoolean(ClientConfig.GetValue("encrypted_payload_enabled")))
            {
                mCurrentRequest.SetEncryptionProvider(new DefaultPayloadEncryptionProvider());
            }

            // Convert.ToSingle turns the stored setting into seconds for MaxRequestTime.
            mMaxRequestTime = Convert.ToSingle(ClientConfig.GetValue("server_timeout_time"));

            // Runs last, so the init callback sees the final URL, version, encryption and timeout.
            GameServer.InitDone();
        }

        /// <summary>
        /// Update synchronous requests and send requests from request queue
        /// </summary>
        public void Connect()
        {
            // Only one request is ever in flight; the queue waits until the handler reports it is
            // no longer in progress.
            if (mCurrentRequest.InProgress)
            {
                try
                {
                    // update the communication of the current request
                    mCurrentRequest.ProcessState();
                }
                catch (System.TimeoutException e)
                {
                    // Timeouts go to connection-error handling, which can offer a retry, while any
                    // other failure shows a popup with the stack trace.
                    ErrorHandling.HandleConnectionError(mCurrentRequest.Request, e.Message, string.Empty);
                }
                catch (System.Exception e)
                {
                    ErrorHandling.ShowErrorPopup(mCurrentRequest.Request, e.Message + "\n" + e.StackTrace, PopUpUtil.PopupErrorType.Default);
                }
            }
            // if the current request done start the next one
            else if (mRequests.Count > 0)
            {
                // Sends the head of the queue before removing it, keeping requests in first-in,
                // first-out order.
                DoSend(mRequests[0]);
                mRequests.RemoveAt(0);
            }
        }

        private void RestartServer()
        {
            mCurrentRequest.Reset();
        }

        /// <summary>
        /// Creates a request object
        /// </summary>
        /// <param name="command">Command name</param>
        /// <param name="payload">Request payload</param>
        /// <param name="callback">Callback to be invoked when a successful answer is returned</param>
        /// <param name="requestType">Normal: regular request, i.e. if it times out, an exception happens; Persistent: the request does not expire; If the callback returns with false, this request will be automatically repeated; null: the callback or errorcallback will be automatically called when the answer is back. Use it for requests which will be retried manually. </param>
        /// <param name="errorCallback">The same as with callback, except for, that this will be invoked on an error.</param>
        /// <returns>Request object representing the request</returns>
        public Request SendRequest(string command, JObject payload, ServerCallback callback = null, RequestType requestType = RequestType.Normal, ServerCallback errorCallback = null)
        {
            Request request = new Request(command, payload, callback, requestType, errorCallback);
            return SendRequest(request);
        }

        /// <summary>
        /// Queues the request
        /// </summary>
        /// <param name="request">Request object</param>
        /// <returns>Request object representing the request</returns>
        public Request SendRequest(Request request)
        {
            // Only appends; nothing is sent until Connect finds no request in progress.
            mRequests.Add(request);
            return request;
        }

        /// <summary>
        /// Asynchronously sends a request to the server
        /// </summary>
        /// <param name="request">Request object to be sent</param>
        private void DoSend(Request request)
        {
            // Every call sends user, session, protocol version, object version and platform as
            // form fields, with the two versions as fixed numbers.
            WWWForm form = new WWWForm();
            form.AddField("user", mUserId);
            form.AddField("session", mSessionToken);
            form.AddField("protocol_version", 8);
            form.AddField("object_version", 71);
            form.AddField("platform", PlatformUtils.GetPlatformId());
            
            if (request.IsPersistent)
            {
                form.AddField("request_id", request.RequestId);
                // The bool becomes 0 for a first send and 1 once MarkPersisted has flagged the
                // request as a retry, so the server can match it to the same request_id.
                form.AddField("request_index", System.Convert.ToInt32(request.IsPersistentRetry));
            }
            
            ObjectManagerHub.Instance.Event.LogRequest(request, mUserId);

            string payload = request.PayloadString;
            // A null or empty payload leaves the field out of the form entirely.
            if (!string.IsNullOrEmpty(payload))
            {
                form.AddField("payload", mCurrentRequest.EncryptionProvider.Encrypt(payload));
            }

            Logger.Log("GameServer::doSend(" + request.Command + ")", LoggerCategory.COMMUNICATION);

            // The command is appended to the base URL as a path, so a base ending in a slash plus
            // item/useItem gives that endpoint.
            WWW www = new WWW(mBaseURL + request.Command, form);
            mCurrentRequest.Send(request, www);
        }

        /// <summary>
        /// Cancel the request
        /// </summary>
        /// <param name="request">Request object to be canceled. if null, cancels the current request</param>
        public void QueueRequest(Request request)
        {
            // A null argument means the current request, as GameServer.Cancel's default passes.
            if (request == null)
            {
                request = mCurrentRequest.Request;
            }

            Logger.Log("Server::Cancel(" + request.Command + ")", LoggerCategory.COMMUNICATION);

            // The cancellation is recorded before the request is located, so it is logged even
            // when not found.
            ObjectManagerHub.Instance.Event.MarkRequestCancelled(request);
            if (mCurrentRequest.Request == request)
            {
                // Resetting the current-request handler drops the request in flight; its callbacks
                // are not invoked here.
                RestartServer();
            }
            else if (mRequests.Contains(request))
            {
                mRequests.Remove(request);
            }
            else
            {
                Logger.LogWarning("Server::Cancel(" + request.Command + ") - request does not exist we cannot cancel it", LoggerCategory.COMMUNICATION);
            }
        }

        /// <summary>
        /// Sets the user id.
        /// </summary>
        /// <param name="userId">User id.</param>
        public void SetUserId(string userId)
        {
            mUserId = userId;
        }

        /// <summary>
        /// Sets the session token.
        /// </summary>
        /// <param name="sessionToken">Session token.</param>
        public void SetAuthToken(string sessionToken)
        {
            mSessionToken = sessionToken;
        }

        /// <summary>
        /// Empty hook run during Reset after the queue is cleared.
        /// </summary>
        public void OnReset()
        {

        }

        /// <summary>
        /// Resets the server
        /// </summary>
        public void Reset()
        {
            // Order: drop the in-flight and queued requests, run the hook, then clear the settings
            // the config answer loaded.
            ResetRequests();
            OnReset();
            ClientConfig.ClearSettings();
        }

        private void ResetRequests()
        {
            Logger.Log("ResetRequests()", LoggerCategory.COMMUNICATION);
            RestartServer();
            mRequests.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Base class of request
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Command names used as URL paths in DoSend.
        /// </summary>
        public const string openChestCommand = "item/openChest";
        public const string useItemCommand = "item/useItem";
        public const string getSlotUpgradePriceCommand = "item/getSlotUpgradePrice";
        public const string DUNGEON_INFO = "dungeon/info";
        public const string DUNGEON_KEYS = "dungeon/keys";
        public const string DUNGEON_KEYS_RESTORE = "dungeon/restoreKeys";

        /// <summary>
        /// Marked fields are serialized through Json.NET; the callbacks below are not, so a
        /// restored request has none.
        /// </summary>
        [JsonProperty]
        protected string command = string.Empty;

        [JsonProperty]
        protected JObject payload = null;

        [JsonProperty]
        protected RequestType requestType;

        [JsonProperty]
        protected bool persisted = false;

        [JsonProperty]
        protected string requestId;

        protected ServerCallback callback = null;
        protected ServerCallback errorCallback = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Request"/> class.
        /// </summary>
        /// <param name="command">Command name.</param>
        /// <param name="payload">Payload.</param>
        /// <param name="callback">Callback to be invoked when a successful answer is returned</param>
        /// <param name="requestType">Normal: regular request, i.e. if it times out, an exception happens; Persistent: the request does not expire; If the callback returns with false, this request will be automatically repeated; null: the callback or errorcallback will be automatically called when the answer is back. Use it for requests which will be retried manually. </param>
        /// <param name="errorCallback">The same as with callback, except for, that this will be invoked on an error.</param>
        public Request(string command, JObject payload, ServerCallback callback, RequestType requestType = RequestType.Normal, ServerCallback errorCallback = null)
        {
            this.requestType = requestType;
            this.command = command;
            this.payload = payload;
            this.callback = callback;
            this.errorCallback = errorCallback;

            // Retryable and persistent requests get a fresh GUID at construction, which stays the
            // same across resends.
            if (IsPersistent)
            {
                GenerateRequestId();
            }
        }

        /// <param name="showIndicator">Whether the request shows the indicator (IsShowIndicator).</param>
        public Request(string command, JObject payload, ServerCallback callback, RequestType requestType, bool showIndicator) : this(command, payload, callback, requestType)
        {
            // An explicit choice set here overrides the default that IsShowIndicator derives from
            // the request type.
            this.showIndicator = showIndicator;
        }

        /// <summary>
        /// Null means no explicit choice was made, so IsShowIndicator falls back to IsPersistent.
        /// </summary>
        private bool? showIndicator;

        /// <summary>
        /// Whether the request is should be retried synchronously on errors
        /// </summary>
        /// <value><c>true</c> if this instance is persistent; otherwise, <c>false</c>.</value>
        public bool IsPersistent
        {
            get
            {
                // Covers both retrying types; only Persistent also counts as unlimited in
                // IsUnlimitedPersistent.
                return (requestType == RequestType.Retryable || requestType == RequestType.Persistent);
            }
        }

        /// <summary>
        /// Whether a lost connection keeps the request to send again once the user confirms
        /// (ErrorHandling marks it persisted): as the request was sent, else for persistent
        /// requests, as MarkPersisted allows.
        /// </summary>
        public bool IsShowIndicator
        {
            get
            {
                // Example: a Normal request built without showIndicator gives false, a Retryable
                // one gives true, and an explicit false always wins.
                return showIndicator ?? IsPersistent;
            }
        }

        /// <summary>
        /// Whether the request never times out
        /// </summary>
        /// <value><c>true</c> if this instance is unlimited persistent; otherwise, <c>false</c>.</value>
        public bool IsUnlimitedPersistent
        {
            get
            {
                return requestType == RequestType.Persistent;
            }
        }

        #region Properties
        public string RequestId { get { return requestId; } }
        public RequestType RequestType { get { return requestType; } }
        public bool IsPersistentRetry { get { return persisted; } }
        public string Command { get { return command; } }
        public JObject RawPayload { get { return payload; } }
        public virtual string CallbackName
        {
            get
            {
                if (callback != null)
                {
                    // Names the handler method, so anonymous delegates report their generated
                    // method name.
                    return callback.Method.Name;
                }
                return string.Empty;
            }
        }
        public string PayloadString
        {
            get
            {
                // Null rather than empty when there is no payload, which DoSend treats as nothing
                // to send.
                return (payload != null) ? payload.ToString() : null;
            }
        }

        #endregion

        /// <summary>
        /// Creates a guid.
        /// </summary>
        protected void GenerateRequestId()
        {
            requestId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Changes the request to be auto-repeatable
        /// </summary>
        public void MarkPersisted()
        {
            // Only retrying types may be marked; calling it on a Normal request throws.
            if (IsPersistent)
            {
                // Repeated calls are harmless: the flag is set and logged only once.
                if (!persisted)
                {
                    Logger.Log("RETRIED REQUEST(must be auto-repeated until success)! COMMAND: " + Command, LoggerCategory.REQUEST_PERSISTENCE);
                    persisted = true;
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot mark this request as retried; the request is not repeatable");
            }
        }

        /// <summary>
        /// Raises the callback event.
        /// </summary>
        /// <param name="message">Message.</param>
        public virtual void HandleResponse(JObject message)
        {
            Logger.Log("SERVER: Request::OnCallback(" + Command + ")", LoggerCategory.COMMUNICATION);
            // A missing callback just means the response is dropped after logging.
            if (callback != null)
            {
                callback(message);
            }
        }

        /// <summary>
        /// Raises the failed call event - to be overwritten, in case of unsuccesful call we call this
        /// </summary>
        /// <returns><c>true</c>, if request should be repeated, <c>false</c> otherwise.</returns>
        /// <param name="message">Message.</param>
        public virtual bool TryHandleError(JObject message)
        {
            if (errorCallback != null)
            {
                errorCallback(message);
            }
            // Returns true only when no error callback exists, so a request without one reports
            // that it should be repeated, while one with an error callback handles the error
            // itself and returns false.
            return (errorCallback == null);
        }
    }
}
