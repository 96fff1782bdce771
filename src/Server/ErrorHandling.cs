/*
 * Turns failed or timed-out server requests into a reset of GameServer and a popup. ReportError is
 * the common path: it lets the request's own error handler decline first, then logs, resets and
 * runs the popup action it is given; ShowErrorPopup and ShowDisconnectPopup feed it their popups.
 * HandleConnectionError either offers a resend of the same request, a retry popup inside a dungeon
 * or tutorial, or a lost-connection dialog, and HandleTimeout always resets and shows the
 * reconnect failure.
 */
using Common.Util;
using UnityEngine;

namespace Server
{
    public static class ErrorHandling
    {
        public static void ReportError(Request request, string message, System.Action result)
        {
            // A null request goes straight on; otherwise when TryHandleError returns false nothing
            // here runs, neither the reset nor the popup.
            if (request == null || request.TryHandleError(null))
            {
                // Only ShowDisconnectPopup passes a null message, so it skips the logs but still
                // reaches HandleLog.
                if (message != null)
                {
                    Logger.Log("Cancel Job during update", LoggerCategory.COMMUNICATION);
                    Logger.LogError(message, LoggerCategory.COMMUNICATION);
                }

                GameServer.Reset();
                Common.ObjectManager.ObjectManagerHub.Instance.HockeyApp.HandleLog(message, string.Empty, LogType.Error);

                result();
            }
        }


        public static void ShowErrorPopup(Request request, string message, PopUpUtil.PopupErrorType type = PopUpUtil.PopupErrorType.Default)
        {
            ReportError(request, message,
                ()=>
                {
                    var errorObject = PopUpUtil.ShowErrorPopUp(message, OnPopupConfirmed, type);
                });
        }

        private static System.Action _action;
        public static void ShowDisconnectPopup(Request request)
        {
            // Built on the first call, then the same cached action is reused by every later
            // disconnect.
            _action = _action
                ?? new System.Action(
                    ()=>
                    {
                        GameObject popup = PopUpUtil.ShowOkPopUp(OnPopupConfirmed);
                    });

            ReportError(request, null, _action);
        }

        public static void HandleConnectionError(Request request, string error, string user_message = "")
        {
            Logger.Log("OnTimeout", LoggerCategory.COMMUNICATION);

            if(!string.IsNullOrEmpty(error)) { Logger.LogWarning(error, LoggerCategory.NO_CATEGORY); }

            if (request.IsShowIndicator)
            {
                // The request is marked before the dialog, whose confirm cancels pending work and
                // sends the same request again.
                request.MarkPersisted();

                var instance = PopUpUtil.ShowLostConnectionDialog(delegate {
                    GameServer.Cancel();
                    Request s_request = GameServer.Send(request);
                }, "Connection lost");
            }
            else
            {
                // During a dungeon or tutorial cleanup the server is cancelled, not reset, and the
                // popup offers a retry instead of the title screen.
                if (Common.Util.DungeonUtil.IsDungeonLevel() ||
                    Tutorial.TutorialManager.ShouldCleanupTutorial())
                {
                    Logger.Log("OnTimeout - InOrPlayedBattle", LoggerCategory.COMMUNICATION);
                    var instance = PopUpUtil.ShowPopUp("Network Error", "Network connection is bad\nPlease try again!!", null, string.Empty, DIALOG_TYPE.RETRY_CONNECTION, PopUpUtil.ButtonType.Ok, true, true, null, 0);
                    GameServer.Cancel();
                    return;
                }

                GameServer.Reset();

                // An empty user_message falls back to "Connection lost".
                if (string.IsNullOrEmpty(user_message))
                {
                    GameObject popup = PopUpUtil.ShowLostConnectionDialog(OnPopupConfirmed, "Connection lost");
                }
                else
                {
                    GameObject popup = PopUpUtil.ShowLostConnectionDialog(OnPopupConfirmed, user_message);
                }
            }
        }

        public static void HandleTimeout(Request request)
        {
            Logger.Log("OnFailedResume", LoggerCategory.NO_CATEGORY);

            if (request.IsShowIndicator)
            {
                request.MarkPersisted();
            }

            GameServer.Reset();

            GameObject popup = PopUpUtil.ShowLostConnectionDialog(OnPopupConfirmed, "Failed to reconnect");
        }

        /// <summary>
        /// The confirm callback of the error, disconnect and lost-connection popups here; it sends
        /// the game back to the title.
        /// </summary>
        public static void OnPopupConfirmed()
        {
            Logger.Log("onGoToTitle", LoggerCategory.NO_CATEGORY);
            Common.ObjectManager.ObjectManagerHub.Instance.GotoTitle();
        }
    }
}
