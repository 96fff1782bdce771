using Common.ObjectManager;
using Common.Social;
using Common.UI.Dialogs;
using Matrix;

namespace Common.Chat
{
	/// <summary>
	/// The game's chat client: it connects to the chat server (Matrix.ChatServer) under the
	/// player's chat address (a Jid: the player's name, its id while it has none), joins the
	/// global room and shows the lines it receives on the bound chat panel. A line goes to the
	/// room, or as a whisper to the address of the player whispered to; the sender's panel shows
	/// its whisper too.
	/// </summary>
	public class SocketChatController : IChatClient
	{
		public const string GlobalRoom = "global";

		private IChatUIController ui;

		private bool enabled = true;

		private bool connected;

		private int lineCount;

		public Jid Address { get; private set; }

		/// <summary>The address a private line goes to: the player whispered to.</summary>
		public Jid WhisperTarget { get; set; }

		public void SetChatUIController(ChatUIController controller)
		{
			BindUI(controller);
		}

		/// <summary>The player (re)connects under the current name.</summary>
		public void ResetPlayerStatus()
		{
			PlayerInfo player = ObjectManagerHub.Instance.Player;
			Connect(new Jid(player == null ? string.Empty : string.IsNullOrEmpty(player.GetUsername()) ? player.GetId() : player.GetUsername()));
		}

		/// <summary>Connects to the chat server under the address, in the global room.</summary>
		public void Connect(Jid address)
		{
			ChatServer.Disconnect(OnLine);
			Address = address;
			ChatServer.Connect(address, GlobalRoom, OnLine);
			OnConnected();
		}

		public void OnConnected()
		{
			connected = true;
		}

		public void OnDisconnected()
		{
			connected = false;
			ChatServer.Disconnect(OnLine);
		}

		public void SetEnabled(bool active)
		{
			enabled = active;
		}

		public void BindUI(IChatUIController controller)
		{
			ui = controller;
		}

		/// <summary>A line from the chat server: a room's line, or one to this address alone.</summary>
		private void OnLine(Jid from, string room, string text)
		{
			ReceiveMessage(Sender(from), text, (room == null ? ChatType.Private : ChatType.Global).ToString());
		}

		private static Player Sender(Jid address)
		{
			return new Player(new PlayerData { id = address.ToString(), screenName = address.ToString() });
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
			if (type == ChatType.Private)
			{
				ChatServer.Send(Address, WhisperTarget, message);
				ReceiveMessage(Sender(Address), message, type.ToString());
			}
			else
			{
				ChatServer.SendToRoom(Address, GlobalRoom, message);
			}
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
