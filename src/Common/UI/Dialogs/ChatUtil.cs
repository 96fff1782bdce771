using System;
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class ChatUtil
    {
        private static String _currentStaticLink = String.Empty;
        private static String _lockedLink = "<URL i={0}>{2}</URL>";
        private static String _unlockedLink = "[url={0}][u]{3}[/u][-][/url]";
        
        /// <summary>
        /// Toggles the target: passing the current value clears it, anything else sets it. A null
        /// argument also ends up as empty.
        /// </summary>
        public static void SetWhisperTarget(string text)
        {
            if (_currentStaticLink.Equals(text))
            {
                _currentStaticLink = String.Empty; 
            }
            else
            {
                _currentStaticLink = text; 
            }
            if (_currentStaticLink == null)
            {
                _currentStaticLink = String.Empty;
            }
        }

        //returns a minilinktext that has a clickagle link inside
        public static string FormatChatLine(ChatUIController.ChatEntry ch, int ti )
        {
            // Only the entry whose token matches the current target gets the highlight colour.
            var linkValue = _currentStaticLink == ch.token ? "#defba7FF" : "#a0a0a0FF";
            var url = "</color></u></b>";
            string result;
            if (ch.token !=null)
            {
                // Lines whose token is the local player's name get the locked link; all others get
                // the clickable one, the sender's name ({3}) linking to {0} (nick). Each template
                // uses only some of the arguments; String.Format ignores the others.
                result = String.Format(ch.token != ObjectManagerHub.Instance.Player.GetUsername() ? _unlockedLink : _lockedLink, ch.nick, ch.token, linkValue, ch.token, url, ch.message);
            }
            else
            {
                result = ch.message;
            }
            return result;
        }
        
        public static string ApplyTag(string message, bool unlocked)
        {
            if (unlocked)
                return WrapWithTag(message, _unlockedLink);
            return WrapWithTag(message,_lockedLink);
        } 

        public static String WrapWithTag(String rawText, String tagValue)
        {
            // The tag is placed before the text as given, separated by one space.
            return string.Format("{0} {1}", tagValue, rawText);
        }

        public static void OpenChatDialog(bool hideOverlay = false)
        {
            Common.Util.Logger.Log("Showing global chat dialog", LoggerCategory.CHAT);
            
            //If the chat dialog is already open, close it.
            if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.SIDE_MENU_DIALOG))
            {
                ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.SIDE_MENU_DIALOG, String.Empty);
            }
            
            //Open the chat dialog.
            GameObject go = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.SIDE_MENU_DIALOG, null, true, String.Empty, false);           
            
            // The socket chat controller must point at the component of the dialog just opened,
            // not any earlier one.
            ObjectManagerHub.Instance.SocketChatController.SetChatUIController(go.GetComponent<ChatUIController>());
            ObjectManagerHub.Instance.SocketChatController.ResetPlayerStatus();

            //If we were told to hide the overlay, disable it.
            if (hideOverlay)
            {
                // Hidden only after opening, so the controller binding above still happens.
                ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.SIDE_MENU_DIALOG, false);
            }
        }
    }
}
