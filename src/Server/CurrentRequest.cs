/*
 * Tracks one server request from sending to handling its result, driven by repeated ProcessState
 * calls. Send stores the request and WWW client and marks it Sent. Each later poll waits, throws
 * on timeout, or, once the download is done, checks for a transport error and passes the body to a
 * background worker that decrypts and parses it. The worker's completion sets Finished, and the
 * next poll routes the parsed response by its status code to the OK, maintenance, client-update or
 * failure path. Status changes raise at most one RequestStatusEvent per poll, and Reset returns
 * the object to Idle for the next request.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json.Linq;

using UnityEngine;

using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;

namespace Server
{
    public class CurrentRequest
    {
        /// <summary>
        /// Static, so the callback is created once on first use and shared by every instance for
        /// the update popup.
        /// </summary>
        private static EventDelegate.Callback mMaintenanceContinueCallback;

        /// <summary>
        /// Changed only through SetStatus, which also raises the change flag.
        /// </summary>
        private RequestStatus mStatus;

        private Request mRequest;
        private WWW mWwwClient;
        /// <summary>
        /// Taken from Time.unscaledTime at Send, so the timeout ignores changes to the game's time
        /// scale.
        /// </summary>
        private float mRequestSentTime;
        /// <summary>
        /// Written on the background worker's thread and read by ProcessResults on the polling
        /// thread, only after Finished is set.
        /// </summary>
        private JObject mResponse;

        /// <summary>
        /// Set by SetStatus and cleared after dispatch, so several changes between two polls
        /// produce one event carrying the latest status.
        /// </summary>
        private bool mSendStatusChangeEvent;

        /// <summary>
        /// Set through SetClientVersion; while it is zero the next-res check in ProcessResultOK
        /// never fires.
        /// </summary>
        private int mAccountBlocked;

        /// <summary>
        /// Starts as pass-through and may be replaced by SetEncryptionProvider or by the fallback
        /// in OnDoCompressAction; a replacement stays for all later requests.
        /// </summary>
        private PayloadEncryptionProvider mPayloadEncryptionProvider = new DummyPayloadEncryptionProvider();

        /// <summary>
        /// Runs decryption and JSON parsing off the polling thread; RunWorkerAsync throws if the
        /// worker is still busy, so only one response is parsed at a time.
        /// </summary>
        private BackgroundWorker mBgResponseReader = new BackgroundWorker();

        public CurrentRequest()
        {
            // Also sets the change flag, so the first ProcessState call dispatches an Idle event.
            this.SetStatus(RequestStatus.Idle);
            mBgResponseReader.DoWork += OnDoCompressAction;
            mBgResponseReader.RunWorkerCompleted += OnCompressDone;
        }

        public RequestStatus Status
        {
            get { return mStatus; }
        }

        /// <summary>
        /// Any non-Idle status counts, including Received and Finished while results are still
        /// pending.
        /// </summary>
        public bool InProgress
        {
            get { return mStatus != RequestStatus.Idle; }
        }

        public Request Request
        {
            get { return mRequest; }
        }

        public WWW WwwClient
        {
            get { return mWwwClient; }
        }

        /// <summary>
        /// Meaningful only after Send; before that it counts from the initial value of zero.
        /// </summary>
        public float ElapsedSeconds
        {
            get { return Time.unscaledTime - mRequestSentTime; }
        }

        public PayloadEncryptionProvider EncryptionProvider
        {
            get { return mPayloadEncryptionProvider; }
        }

        /// <summary>
        /// InProgress is not checked, so a second call overwrites the current request and restarts
        /// the timer.
        /// </summary>
        public void Send(Request iRequest, WWW iWwwClient)
        {
            mRequest = iRequest;
            mWwwClient = iWwwClient;
            mRequestSentTime = Time.unscaledTime;
            this.SetStatus(RequestStatus.Sent);
        }

        /// <summary>
        /// サーバーリクエストの状態系
        /// 
        /// 通信の状態、通信が終わったかどうか
        /// </summary>
        public void ProcessState()
        {
            // Received has no case of its own: it sits in the default branch until the worker's
            // completion sets Finished.
            switch (mStatus)
            {
                case RequestStatus.Sent:
                {
                    // Done is checked before the timeout, so a response that completes on the same
                    // poll as the limit is still handled.
                    if (mWwwClient.isDone)
                    {
                        this.SetStatus(RequestStatus.Received);
                        this.ProcessReceived();
                    }
                    else if (ElapsedSeconds >= RemoteServer.MaxRequestTime)
                    {
                        // The status stays Sent, so every later poll throws again until the caller
                        // calls Reset.
                        throw new TimeoutException(Constant.REQUEST + mRequest.RequestType);
                    }
                }
                break;

                case RequestStatus.Finished:
                {
                    // Result paths that do not call Reset leave the status at Finished, so this
                    // runs again on the next poll.
                    this.ProcessResults(mRequest);
                }
                break;

                default:
                {
                }
                break;
            }

            // Dispatched after the switch, so a Sent to Received change within one poll fires a
            // single event with the final status.
            if (mSendStatusChangeEvent)
            {
                Events.Instance.Dispatch(new RequestStatusEvent(mStatus));
                mSendStatusChangeEvent = false;
            }
        }

        /// <summary>
        /// On a transport error the worker is never started, so the status stays Received and
        /// Finished is never reached from here.
        /// </summary>
        private void ProcessReceived()
        {
            if (!string.IsNullOrEmpty(mWwwClient.error))
            {
                ErrorHandling.HandleConnectionError(mRequest, string.Format(Constant.CONNECTION_ERROR_FORMAT, mWwwClient.error, mWwwClient.url, TextUtil.SerializeJson(mRequest.RawPayload)), string.Empty);
            }
            else
            {
                // The raw body text is passed as the worker argument; OnCompressDone then runs
                // through the worker's completion event.
                mBgResponseReader.RunWorkerAsync(mWwwClient.text);
            }
        }

        private void OnCompressDone(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set even when the work threw; mResponse is then left as it was, which is null after
            // a Reset, and ProcessResults takes the failure path.
            SetStatus (RequestStatus.Finished);
        }

        private void OnDoCompressAction(object s, DoWorkEventArgs e)
        {
        	string responseText = e.Argument as string;
			try
			{
            	// The current provider is tried first; the pass-through provider returns the text
            	// unchanged, so plain JSON parses here.
            	mResponse = JObject.Parse(mPayloadEncryptionProvider.Decrypt(responseText));
			}
			catch (Exception ex)
			{
				// On any failure the keyed provider replaces the current one for good and the
				// parse is retried; if that also throws, the exception goes to the worker's
				// completion arguments.
				mPayloadEncryptionProvider = new DefaultPayloadEncryptionProvider();
            	mResponse = JObject.Parse(mPayloadEncryptionProvider.Decrypt(responseText));
			}
        }

        /// <summary>
        /// Process the results.
        /// </summary>
        private void ProcessResults(Request request)
        {
            if ( mResponse == null )
            {
                this.ProcessResultNG(request, null, null);
            }
            else
            {
                // This head object is what the handlers below receive as body; Json.NET gives null
                // when the key is absent.
                JObject request_head_obj = mResponse.Value<JObject>(RequestData.KEY_REQUEST_HEAD);
                // Any integer is cast; codes without a case below go to the failure path.
                StatusCode status_code = (StatusCode)mResponse.Value<int>(RequestData.KEY_STATUS_CODE);
                switch (status_code)
                {
                    case StatusCode.Ok:
                        ProcessResultOK(request, mResponse, request_head_obj);
                        break;

                    case StatusCode.Maintenance:
                        ProcessResultMaintenance(request, mResponse, request_head_obj);
                        break;

                    case StatusCode.UpdateClient:
                        ProcessResultUpdateClient(request_head_obj);
                        break;

                    default:
                        ProcessResultNG(request, mResponse, request_head_obj);
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the update text with the shared callback, then resets at once without waiting for
        /// the user to press the button.
        /// </summary>
        private void ShowUpdatePopup()
        {
            string title = Constant.UPDATE_VERSION_TITLE;
            string message = Constant.UPDATE_VERSION_MESSAGE;
            // Created only on first use; the target method is static, so the cached delegate holds
            // no reference to this instance.
            if (mMaintenanceContinueCallback == null)
            {
            	mMaintenanceContinueCallback = new EventDelegate.Callback(OnPopupMaintenanceConnectAndContinue);
            }

            GameObject maintenance_popup = PopUpUtil.ShowPopUp(title, message, mMaintenanceContinueCallback, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, false, true, null, PopUpUtil.TopPanelDepth);

			Reset();
        }

        private void ProcessResultUpdateClient(JObject body)
        {
            UpdateLinkContext data = new UpdateLinkContext();
            // Null when the URL cannot be read, in which case the button only confirms the popup.
            data.updateUrl = GetUpdateUrlString(body);

            GameObject maintenance_popup = PopUpUtil.ShowPopUp(Constant.UPDATE_TITLE_ID, Constant.UPDATE_CLIENT, new EventDelegate.Callback(data.OpenUpdateLinkAndClose), "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, false, true, null, PopUpUtil.TopPanelDepth);
			
			// Resets right after showing the popup, so the request is cleared before the user
			// responds.
			Reset();
        }

		/// <summary>
		/// Carries the URL into the popup's button handler, because EventDelegate.Callback takes no
		/// arguments.
		/// </summary>
		private sealed class UpdateLinkContext
        {
            internal string updateUrl;

            internal void OpenUpdateLinkAndClose()
            {
				if (updateUrl != null)
				{
					Application.OpenURL(updateUrl);
				}
				ErrorHandling.OnPopupConfirmed();
            }
        }

        /// <summary>
        /// Reads the update-URL object, then the entry keyed by platform name plus suffix; any
        /// exception, such as a missing object, makes it return null.
        /// </summary>
        private string GetUpdateUrlString(JObject body)
        {
            try
            {
                JObject jObjBody = body.Value<JObject>(RequestData.KEY_UPDATE_URL);
                return jObjBody.Value<string>(PlatformUtils.GetPlatformName() + RequestData.KEY_URL_SUFFIX);
            }
            catch(Exception)
            {
            }

			return null;
        }
		
		private void ProcessResultOK(Request request, JObject response, JObject body)
        {
            // Runs before any other step, so it happens even when the update popup ends
            // processing.
            ObjectManagerHub.Instance.DataServ.StoreMaster(mRequest);
            int nextResCode = response.Value<int>(RequestData.KEY_NEXT_RES);
            // Example: with mAccountBlocked 3, a next-res of 5 shows the update popup and stops; a
            // next-res of 3 or 0, or mAccountBlocked 0, carries on.
            if (nextResCode > 0 && mAccountBlocked > 0 && mAccountBlocked != nextResCode)
            {
                ShowUpdatePopup();
                return;
            }

            if (body != null)
            {
                try
                {
                    // A throwing handler shows an error popup and returns without Reset and
                    // without applying the update list.
                    request.HandleResponse(body);
                }
                catch (Exception e)
                {
                    ErrorHandling.ShowErrorPopup(request, string.Format(Constant.RESULT_ERROR, request.RequestType, request.CallbackName, e.Message, e.Source, e.StackTrace, TextUtil.SerializeJson(body)), PopUpUtil.PopupErrorType.Default);
                    return;
                }
            }
            else
            {
                ErrorHandling.ShowErrorPopup(request, Constant.RESULT_ERROR_EMPTY + request.RequestType, PopUpUtil.PopupErrorType.Default);
                return;
            }

            // Reached only after the handler succeeded; the update list and maintenance state are
            // applied before Reset returns to Idle.
            ObjectManagerHub.Instance.UpdateServ.Fetch(response.Value<JArray>(RequestData.KEY_UPDATE_RES));
            MaintenanceUtil.ApplyMaintenanceState(response);
            Reset();
        }

		private void ProcessResultMaintenance(Request request, JObject iResponse, JObject iBody)
        {
			// Passes the request to ErrorHandling.HandleTimeout and does not reset here.
			ErrorHandling.HandleTimeout(request);
        }

        private void ProcessResultNG(Request request, JObject iResponse, JObject iBody)
        {
			// The same store call as in ProcessResultOK, made on the failure path too.
			ObjectManagerHub.Instance.DataServ.StoreMaster(mRequest);
			string banMaintenance_value;

			if (iBody != null)
			{
				// Two body values select special popups; any other value, or a null body, falls
				// through to the generic error message.
				banMaintenance_value = iBody.Value<string>(RequestData.KEY_BODY);
				switch (banMaintenance_value)
				{
					case "一般":
						ErrorHandling.ShowDisconnectPopup(request);
						return;
					case RequestData.BANACCOUNT_ERROR:
						ErrorHandling.ShowErrorPopup(request, RequestData.BANACCOUNT_ERROR, PopUpUtil.PopupErrorType.AccountBlocked);
						return;
				}
			}
            if (iResponse == null)
            {
                ErrorHandling.ShowErrorPopup(request, Constant.RESULT_ERROR_EMPTY + request.RequestType, PopUpUtil.PopupErrorType.Default);
                return;
            }
            JObject data = iResponse.Value<JObject>(RequestData.KEY_REQUEST_HEAD);
            string requestUrl = data.Value<string>(RequestData.KEY_URL);
            // Edits the response JSON in place before it is serialized below. Example: a
            // 620-character URL keeps its first 500 characters, a 40-character one is kept whole,
            // and the suffix is appended in both cases; a missing URL becomes empty.
            data[RequestData.KEY_URL] = requestUrl != null ? requestUrl.Substring(0, Mathf.Min(requestUrl.Length, 500)) + Constant.TRUNCATED_SUFFIX : string.Empty;
            data[RequestData.KEY_MASKED] = Constant.MASKED_VALUE;

            // The message joins the status code, the edited head and the raw request payload.
            string message = string.Concat(new object[]
            {
                Constant.PROCESS_RESULT_NG,
                iResponse.Value<int>(RequestData.KEY_STATUS_CODE),
                Constant.SEPARATOR,
                TextUtil.SerializeJson(iResponse.Value<JObject>(RequestData.KEY_REQUEST_HEAD)),
                Constant.REQUEST_PARAMS,
                TextUtil.SerializeJson(request.RawPayload)
            });
            ErrorHandling.ShowErrorPopup(request, message, PopUpUtil.PopupErrorType.Default);
        }

        /// <summary>
        /// Affects the next response parsed and replaces any fallback provider set earlier.
        /// </summary>
        public void SetEncryptionProvider(PayloadEncryptionProvider iPayloadEncryptionProvider)
        {
            mPayloadEncryptionProvider = iPayloadEncryptionProvider;
        }

        public void SetClientVersion(int iWeekErrorId)
        {
            // Stored for the next-res comparison in ProcessResultOK and logged.
            mAccountBlocked = iWeekErrorId;
            Common.Util.Logger.Log("Add Cheat Check user logout key :" + iWeekErrorId, LoggerCategory.NO_CATEGORY);
        }

        /// <summary>
        /// Sets the request status.
        /// </summary>
        /// <param name="iStatus">I status.</param>
        public void SetStatus(RequestStatus iStatus)
        {
            mStatus = iStatus;
            mSendStatusChangeEvent = true;
        }

        private static void OnPopupMaintenanceConnectAndContinue()
        {
            ErrorHandling.OnPopupConfirmed();
        }

        /// <summary>
        /// Clears the request, client and response but keeps the encryption provider and
        /// mAccountBlocked.
        /// </summary>
        public void Reset()
        {
            mRequest = null;
            mWwwClient = null;
            mResponse = null;
            SetStatus(RequestStatus.Idle);
        }
    }
}
