/*
 * Contract for a chat client: connect and disconnect callbacks, an enable toggle, UI binding,
 * sending and receiving messages, and clearing history.
 */
using Common.Social;
using Common.UI.Dialogs;

namespace Common.Chat
{
    public interface IChatClient
    {
        void OnConnected();
        void SetEnabled(bool p0);
        void BindUI(IChatUIController p0);
        void ReceiveMessage(Player p0, string p1, string p2);
        void OnDisconnected();
        void SendMessage(string p0, ChatType p1);
        void ClearHistory();
    }
}
