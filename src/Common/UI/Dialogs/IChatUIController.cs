using System;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// When the caller omits prefix, implementations receive an empty string rather than null; when
    /// it omits delay, they receive false. Messages without a channel go through DisplayString,
    /// which takes no id, sender or type.
    /// </summary>
    public interface IChatUIController
    {
        /// <summary>
        /// Displays a chat message
        /// </summary>
        /// <param name="id">Unique id to identify the message</param>
        /// <param name="from">Name of the sender</param>
        /// <param name="message">Content of the message</param>
        /// <param name="type">Type of the message</param>
        /// <param name="prefix">Prefix or tag for the message. Can be used to display an image</param>
        /// <param name="delay">Delay message by a couple of ms. Default: false</param>
        void DisplayChatMessage(string id, string from, string message, ChatType type, string prefix = "",
            bool delay = false);

        /// <summary>
        /// Displays a message that is not attached to a specific channel
        /// </summary>
        /// <param name="message">Content of the message</param>
        void DisplayString(string message);


        /// <summary>
        /// Clears messages
        /// </summary>
        void ClearHistory();
    }
}
