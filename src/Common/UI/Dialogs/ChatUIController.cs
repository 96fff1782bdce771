using System.Collections.Generic;
using System.Text;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The chat panel of the side menu: it shows the lines the chat client hands it, one below
	/// the other (ChatUtil formats each), and sends what the player types; a whisper target set
	/// from a player's options makes the next line private.
	/// </summary>
	public class ChatUIController : MonoBehaviour, IChatUIController
	{
		public UILabel chatLog;

		public UIInput input;

		private readonly List<ChatEntry> entries = new List<ChatEntry>();

		private string whisperTarget;

		public class ChatEntry
		{
			public string nick;
			public string token;
			public string message;
		}

		public void DisplayChatMessage(string id, string from, string message, ChatType type, string prefix = "", bool delay = false)
		{
			entries.Add(new ChatEntry { nick = from, token = from, message = prefix + message });
			Redraw();
		}

		public void DisplayString(string message)
		{
			entries.Add(new ChatEntry { message = message });
			Redraw();
		}

		public void ClearHistory()
		{
			entries.Clear();
			Redraw();
		}

		public void WhisperTo(string name)
		{
			whisperTarget = name;
			ChatUtil.SetWhisperTarget(name);
			ObjectManagerHub.Instance.SocketChatController.WhisperTarget = new Matrix.Jid(name);
		}

		/// <summary>The send button: the typed line goes out and the field empties.</summary>
		public void OnSubmit()
		{
			if (string.IsNullOrEmpty(input.value))
			{
				return;
			}
			ObjectManagerHub.Instance.SocketChatController.SendMessage(input.value, string.IsNullOrEmpty(whisperTarget) ? ChatType.Global : ChatType.Private);
			input.value = string.Empty;
		}

		/// <summary>A tap on the log: the sender's name under it (its link) is selected in the player's options.</summary>
		public void OnLinkClicked()
		{
			string name = chatLog.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(name))
			{
				GetComponentInChildren<PlayerOptions>().SetPlayerName(name);
			}
		}

		private void Redraw()
		{
			StringBuilder text = new StringBuilder();
			// A player's line is the sender's link (ChatUtil) followed by the message; a line of
			// no sender is the message itself.
			for (int i = 0; i < entries.Count; i++)
			{
				text.AppendLine(entries[i].token == null ? ChatUtil.FormatChatLine(entries[i], i) : ChatUtil.FormatChatLine(entries[i], i) + " " + entries[i].message);
			}
			chatLog.text = text.ToString();
		}
	}
}
