using Common.Item;
using Common.ObjectManager;
using Common.UI;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The village's side screens as the player reaches them after the login: the mailbox,
	/// quests, achievements, friends and chat, settings and coupons, the shop and its purchases.
	/// </summary>
	public class MetaGameTests
	{
		/// <summary>The first scene, run until the device login and the player's state are done.</summary>
		static ObjectManagerHub StartGame()
		{
			PlayerPrefs.DeleteAll();
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		/// <summary>Sends the command as the game does and runs a frame; its answer.</summary>
		static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			GameServer.Send(command, payload == null ? null : JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		static void Click(Component button)
		{
			button.gameObject.SendMessage("OnClick");
			Engine.Run(2);
		}

		[Fact]
		public void MailboxListsTheServersMessagesPaysAClaimedAttachmentAndDeletesAMessage()
		{
			ObjectManagerHub hub = StartGame();
			Ask("message/set", @"{ messages: [
				{ id: 1, type: 13, attachments: [ { messageType: 1, id: 0, amount: 50 } ], meta_data: { data: {} } },
				{ id: 2, type: 13, attachments: [ { messageType: 2, id: 330, amount: 2 } ], meta_data: { data: {} } },
				{ id: 3, type: 4, attachments: [], meta_data: { data: {} } } ] }");
			hub.MessageManager.RequestMessages();
			Engine.Run(1);

			GameObject mailbox = hub.DialogManager.ShowDialog(DIALOG_TYPE.MESSAGES, null);
			Engine.Run(2);
			MessageViewModel view = mailbox.GetComponent<MessageViewModel>();
			Assert.Equal(3, view.GetMessages().Count);
			Assert.True(hub.MessageManager.GetMessages()[1].IsRead());

			Click(view.acceptAllBtn);
			Assert.Equal(50, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.True(hub.InventoryManager.GetInventory().HasItems(330, 2));
			Assert.Single(view.GetMessages());

			Click(view.GetMessages()[3].transform.Find("Delete").GetComponent<UIButton>());
			Assert.Empty(view.GetMessages());
			Assert.Empty(Ask("message/getMessageList", null).Value<JArray>("messages"));
			Assert.Equal(50, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
		}
	}
}
