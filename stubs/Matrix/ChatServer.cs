// Stand-in for the chat server that the Matrix chat library's clients connect to, in this
// process: a line to an address goes to the clients connected under that Jid, and a room's line
// to the clients that joined the room.
using System.Collections.Generic;

namespace Matrix
{
	/// <summary>A line as a client receives it: the sender's address, the room (null for a line
	/// to the client's own address) and the text.</summary>
	public delegate void ChatReceiver(Jid from, string room, string text);

	public static class ChatServer
	{
		static readonly Dictionary<string, List<ChatReceiver>> addresses = new Dictionary<string, List<ChatReceiver>>();
		static readonly Dictionary<string, List<ChatReceiver>> rooms = new Dictionary<string, List<ChatReceiver>>();

		/// <summary>The client connects under its address and joins the room.</summary>
		public static void Connect(Jid address, string room, ChatReceiver client)
		{
			Members(addresses, address.ToString()).Add(client);
			Members(rooms, room).Add(client);
		}

		public static void Disconnect(ChatReceiver client)
		{
			foreach (List<ChatReceiver> members in addresses.Values)
			{
				members.Remove(client);
			}
			foreach (List<ChatReceiver> members in rooms.Values)
			{
				members.Remove(client);
			}
		}

		/// <summary>A line to the clients connected under the address.</summary>
		public static void Send(Jid from, Jid to, string text)
		{
			foreach (ChatReceiver client in Members(addresses, to.ToString()).ToArray())
			{
				client(from, null, text);
			}
		}

		/// <summary>A line to the room's members.</summary>
		public static void SendToRoom(Jid from, string room, string text)
		{
			foreach (ChatReceiver client in Members(rooms, room).ToArray())
			{
				client(from, room, text);
			}
		}

		static List<ChatReceiver> Members(Dictionary<string, List<ChatReceiver>> groups, string name)
		{
			List<ChatReceiver> members;
			if (!groups.TryGetValue(name, out members))
			{
				groups[name] = members = new List<ChatReceiver>();
			}
			return members;
		}
	}
}
