/*
 * Bundles several message builders into one server request. Run calls the builders added through
 * AddDelegate in the order they were added; each writes into the shared payload and may return a
 * callback for its part of the answer. HandleResponse passes the one result to each of those
 * callbacks in order, then to the composite's own callback. SendComposite carries out the whole
 * sequence of construct, add, Run and send; Run has to come before the send, because the payload
 * and the handler list only exist after it.
 */
using System;
using System.Collections.Generic;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class CompositeRequest : Request
    {
        /// <summary>
        /// Filled by Run from the callbacks the builders return; a builder returning null adds no
        /// entry.
        /// </summary>
        private List<ServerCallback> m_messageHandlers = new List<ServerCallback>();
        private List<CompositeRequestDelegate> m_messageBuilders = new List<CompositeRequestDelegate>();

        /// <summary>
        /// The base gets a null payload; Run supplies the real one.
        /// </summary>
        public CompositeRequest(string msg, ServerCallback callback, RequestType type = RequestType.Normal)
            : base(msg, null, callback, type)
        {
        }

        // -----------------------------------------------------------------
        //  AddDelegate
        //  Handlers are called in order of addition
        // -----------------------------------------------------------------
        public void AddDelegate(CompositeRequestDelegate requestDelegate)
        {
            m_messageBuilders.Add(requestDelegate);
        }

        // -----------------------------------------------------------------
        //  Run
        // -----------------------------------------------------------------
        public void Run(JObject payload = null)
        {
            // A payload given by the caller becomes the base that the builders add to.
            if (payload != null)
                this.payload = payload;
            else
                this.payload = new JObject();

            // Add delegate's callback
            foreach (var dlg in m_messageBuilders)
            {
                // All builders write into the same JObject, so a later builder sees, and can
                // overwrite, keys set by an earlier one.
                ServerCallback callback = dlg(this.payload);
                // Calling Run again appends the returned callbacks a second time, so each would
                // then run twice per response.
                if (callback != null)
                    m_messageHandlers.Add(callback);
            }
            
			if (CompositeRequired)
			{
				GenerateRequestId();
			}
        }

        // -----------------------------------------------------------------
        //  HandleResponse
        // -----------------------------------------------------------------
        public override void HandleResponse(JObject result)
        {
            // The parts' handlers all run before the composite's own callback.
            foreach (var handler in m_messageHandlers)
            {
                handler(result);
            }
            
            if (callback != null) callback(result);
        }

        // -----------------------------------------------------------------
        //  Method names
        // -----------------------------------------------------------------
        public override string CallbackName
        {
            get
            {
                // Lists the callback's method name first, then each handler's in order, joined by
                // ToStringExt with "&".
                string methodNames = String.Empty;

                if (callback != null)
                    methodNames = methodNames.ToStringExt(callback.Method.Name, "&");
                
                foreach (var handler in m_messageHandlers)
                    methodNames = methodNames.ToStringExt(handler.Method.Name, "&");
                
                return methodNames;
            }
        }

        /// <summary>
        /// Whether Run gives the composite a new request id for the payload it builds: only a
        /// persistent request sends its id (GameServer.DoSend).
        /// </summary>
        private bool CompositeRequired
        {
            get { return IsPersistent; }
        }

        public static void SendComposite(String msg, ServerCallback callback, params CompositeRequestDelegate[] args)
        {
            var compositeRequest = new CompositeRequest(msg, callback);
            
            foreach (var arg in args)
                compositeRequest.AddDelegate(arg);

            compositeRequest.Run();

            // Run has already built the payload and the handler list, so the response can be
            // shared among the parts.
            var response = GameServer.Send(compositeRequest);
        }
    }
}
