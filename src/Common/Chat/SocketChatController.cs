using Common.ObjectManager;
using Common.Social;
using Common.UI.Dialogs;
using Matrix;

namespace Common.Chat
{
	/// <summary>
	/// The game's chat client: it joins the chat room as the player (its chat address a Jid) and
	/// shows the room's lines on the bound chat panel. There is no chat server here: the room's
	/// only member is the player, so a line sent is the line the room delivers back.
	/// </summary>
	public class SocketChatController : IChatClient
	{
		private IChatUIController ui;

		private bool enabled = true;

		private bool connected;

		private int lineCount;

		public Jid Address { get; private set; }

		public void SetChatUIController(ChatUIController controller)
		{
			BindUI(controller);
		}

		/// <summary>The player (re)joins the room under the current name.</summary>
		public void ResetPlayerStatus()
		{
			PlayerInfo player = ObjectManagerHub.Instance.Player;
			Address = new Jid(player == null ? string.Empty : player.GetId());
			OnConnected();
		}

		public void OnConnected()
		{
			connected = true;
		}

		public void OnDisconnected()
		{
			connected = false;
		}

		public void SetEnabled(bool active)
		{
			enabled = active;
		}

		public void BindUI(IChatUIController controller)
		{
			ui = controller;
		}

		public void ReceiveMessage(Player sender, string message, string channel)
		{
			if (ui != null)
			{
				ChatType type = channel == ChatType.Private.ToString() ? ChatType.Private : ChatType.Global;
				ui.DisplayChatMessage((++lineCount).ToString(), sender.GetName(), message, type);
			}
		}

		public void SendMessage(string message, ChatType type)
		{
			if (!enabled || !connected)
			{
				return;
			}
			PlayerInfo player = ObjectManagerHub.Instance.Player;
			ReceiveMessage(new Player(new PlayerData { id = Address.ToString(), screenName = player.GetUsername() ?? player.GetId() }), message, type.ToString());
		}

		public void ClearHistory()
		{
			if (ui != null)
			{
				ui.ClearHistory();
			}
		}
	}
}
