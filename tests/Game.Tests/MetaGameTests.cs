using Common.Item;
using Common.ObjectManager;
using Common.Quest;
using Common.Dungeon;
using Common.Shop;
using Common.UI;
using Common.UI.Dialogs;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using UIManagement;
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
		/// <summary>The first scene, run until the device login and the player's state are done;
		/// a new player unless keepPlayer.</summary>
		static ObjectManagerHub StartGame(bool keepPlayer = false)
		{
			if (!keepPlayer)
			{
				PlayerPrefs.DeleteAll();
			}
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		/// <summary>Sends the command as the game does and runs a frame; its answer.</summary>
		internal static JObject Ask(string command, string payload)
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

		static void Click(GameObject root, string path)
		{
			Click(root.transform, path);
		}

		static void Click(Transform root, string path)
		{
			Click(root.Find(path));
		}

		static UIButton[] PopupButtons(ObjectManagerHub hub, DIALOG_TYPE type)
		{
			return hub.DialogManager.GetDialog(type).transform.Find("Buttons").GetComponentsInChildren<UIButton>();
		}

		/// <summary>
		/// The shop as the village's shop opens it (the player's stored state): its trigger tapped,
		/// the shop comes up on its daily offer, and the offer's button leads into the shop.
		/// </summary>
		static ShopViewModel OpenShop()
		{
			VillageTests.EnterVillage(false);
			UIShopTrigger trigger = (UIShopTrigger)VillageTests.AddBuilding("shop", Village.Buildings.BUILDING_IDs.NONE, DIALOG_TYPE.SHOP_DIALOG, typeof(UIShopTrigger));
			trigger.shopId = 1;
			Engine.Frame();
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			ShopViewModel shop = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.SHOP_DIALOG).GetComponent<ShopViewModel>();
			Assert.True(shop.dailyOffer.activeSelf);
			Assert.False(shop.normal.activeSelf);
			Click(shop.dailyOffer, "EnterShop");
			return shop;
		}

		static UIButton Price(ShopViewModel shop, int slot)
		{
			return shop.slotGrid.GetComponentsInChildren<SlotRef>(true)[slot].priceButton;
		}

		static string PopupHeader(ObjectManagerHub hub)
		{
			GameObject popup = hub.DialogManager.GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			return popup == null ? null : popup.GetComponent<PopUpViewModel>().header.text;
		}

		[Fact]
		public void MailboxListsTheServersMessagesPaysAClaimedAttachmentAndDeletesAMessage()
		{
			// Ids after those of the announcements of the new player's quests, which the game holds.
			ObjectManagerHub hub = StartGame();
			Ask("message/set", @"{ messages: [
				{ id: 3, type: 13, attachments: [ { messageType: 1, id: 0, amount: 50 } ], meta_data: { data: {} } },
				{ id: 4, type: 13, attachments: [ { messageType: 2, id: 0, amount: 2 } ], meta_data: { data: {} } },
				{ id: 5, type: 4, attachments: [], meta_data: { data: {} } },
				{ id: 6, type: 13, attachments: [ { messageType: 6, id: 0, tier: 1, amount: 3 } ], meta_data: { data: {} } } ] }");

			// The mailbox that the village HUD's mail button opens asks the server for its messages.
			new GameObject("Village").AddComponent<Village.VillageController>();
			Engine.Run(1);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			GameObject mailbox = hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES);
			MessageViewModel view = mailbox.GetComponent<MessageViewModel>();
			Assert.Equal(4, view.GetMessages().Count);
			Assert.True(hub.MessageManager.GetMessages()[3].IsRead());

			Click(view.acceptAllBtn);
			// Each message picked up (Message.RequestPickup → the server → OnSuccessPickup) pays once.
			Assert.Equal(50, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.True(hub.InventoryManager.GetInventory().HasItems(0, 2));
			// The cubelets (cloth of tier 1) are the item of their type and tier.
			Assert.True(hub.InventoryManager.GetInventory().HasItems(400, 3));
			Assert.Single(view.GetMessages());

			Click(view.GetMessages()[5].transform.Find("Delete").GetComponent<UIButton>());
			Assert.Empty(view.GetMessages());
			Assert.Empty(Ask("message/getMessageList", null).Value<JArray>("messages"));
			Assert.Equal(50, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
			Assert.Contains(Ask("item/all", null)["inventory"], slot => slot.Value<int>("itemId") == 400 && slot.Value<int>("quantity") == 3);
		}

		[Fact]
		public void SettingsSaveTheirSwitchesAndReachTheLoginScreenAndACouponThatTheServerJudges()
		{
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Settings/Inactive");
			GameObject settings = menu.transform.Find("Tabs/Settings/Content").gameObject;
			Assert.True(settings.activeInHierarchy);

			Click(settings, "Music");
			Click(settings, "Joystick");
			Assert.False(hub.ClientVariables.IsMusicOn());

			Click(settings, "SwitchAccountBox/SwitchAccount");
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.TOY_LOGIN));
			hub.DialogManager.CloseDialog(DIALOG_TYPE.TOY_LOGIN);
			Click(settings, "ToyBox/Toy");
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.LOGIN));
			hub.DialogManager.CloseDialog(DIALOG_TYPE.LOGIN);

			// The credits show Credits.txt's lines, the header in the screen's colour, until the back key
			// (the side menu stays open) or their close closes them.
			Click(settings, "Credits");
			GameObject credits = hub.DialogManager.GetDialog(DIALOG_TYPE.CREDITS);
			Assert.Equal("[FFCC00]Made by[-]\nGames graphics and media maintainers\n", credits.GetComponent<CreditsController>().text.text);
			hub.DialogManager.HandleBackButton();
			Engine.RunFor(0.1f);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.CREDITS));
			Assert.True(Common.UI.Dialogs.SideMenuController.IsOpen());
			Click(settings, "Credits");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.CREDITS), "Close");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.CREDITS));

			Click(settings, "RedeemCouponBox/RedeemCoupon");
			RedeemCouponUI coupon = hub.DialogManager.GetDialog(DIALOG_TYPE.REDEEM_COUPON_DIALOG).GetComponent<RedeemCouponUI>();
			Assert.False(coupon.redeemBtn.isEnabled);

			coupon.inputLabel.value = "NOPE";
			Click(coupon.redeemBtn);
			Assert.Equal(LocaUtil.Localize(CommonConstants.LOCA_COUPON_ERROR_CAPTION), PopupHeader(hub));
			coupon.inputLabel.value = "WELCOME";
			Click(coupon.redeemBtn);
			Assert.Equal(LocaUtil.Localize(CommonConstants.LOCA_COUPON_CAPTION), PopupHeader(hub));
			Assert.Equal(100, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
			Assert.Equal(100, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));

			hub = StartGame(true);
			Assert.False(hub.ClientVariables.IsMusicOn());
			Assert.False(hub.ClientVariables.IsJoystickOn());
			Assert.True(hub.ClientVariables.IsSoundOn());
		}
	
		[Fact]
		public void ShopShowsItsOffersAndSellsOneForTheGamesCurrencyOrSendsThePlayerToTheMissingCurrencies()
		{
			StartGame();
			Ask("inventory/set", "{ '0': 100 }");
			ShopViewModel shop = OpenShop();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(shop.slotGrid.GetComponentsInChildren<SlotRef>(true), slot => slot.gameObject.activeSelf));
			Assert.Equal("50 40", Price(shop, 0).GetComponentInChildren<UILabel>().text);

			Click(Price(shop, 0));
			Click(PopupButtons(hub, DIALOG_TYPE.GENERIC_POPUP_DIALOG)[1]);
			Assert.Equal(60, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.True(hub.InventoryManager.GetInventory().HasItems(0, 3));
			Assert.Equal(60, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));

			Click(Price(shop, 1));
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.MISSING_CURRENCIES_DIALOG));
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.MISSING_CURRENCIES_DIALOG), "ToShop");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.MISSING_CURRENCIES_DIALOG));
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.SHOP_DIALOG));
			Assert.False(hub.InventoryManager.GetInventory().HasItems(320, 1));
		}

		[Fact]
		public void APurchaseWithMoneyAsksTheBirthDateRefusesAMinorAndAnUnpaidAnswerGrantsNothing()
		{
			StartGame();
			// The account the Japanese store's age check applies to.
			PlayerPrefs.SetString(ToySdk.ToyClient.DeviceAccountKey, "gagnamprod@highrise.cyletix.com");
			ShopViewModel shop = OpenShop();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			Click(shop.tabGrid.GetComponentsInChildren<TabRef>()[1]);
			Assert.True(Price(shop, 2).gameObject.activeInHierarchy);

			int year = System.DateTime.Now.Year;
			Click(Price(shop, 2));
			AgeVerification age = hub.DialogManager.GetDialog(DIALOG_TYPE.AGE_VERIFICATION_DIALOG).GetComponentInChildren<AgeVerification>();
			Assert.False(PopupButtons(hub, DIALOG_TYPE.AGE_VERIFICATION_DIALOG)[0].isEnabled);
			age.month.value = "6";
			age.year.value = (year - 10).ToString();
			Click(PopupButtons(hub, DIALOG_TYPE.AGE_VERIFICATION_DIALOG)[0]);
			Assert.Equal((year - 10) + "-06-01", Ask("player/get", null).Value<string>("birthday"));
			Assert.Equal(LocaUtil.Localize("age_under_20_title"), PopupHeader(hub));

			// No: the date is given anew, and the store takes the adult's purchase to the server.
			Click(PopupButtons(hub, DIALOG_TYPE.GENERIC_POPUP_DIALOG)[0]);
			age = hub.DialogManager.GetDialog(DIALOG_TYPE.AGE_VERIFICATION_DIALOG).GetComponentInChildren<AgeVerification>();
			Assert.Equal("6", age.month.value);
			age.year.value = (year - 30).ToString();
			Click(PopupButtons(hub, DIALOG_TYPE.AGE_VERIFICATION_DIALOG)[0]);
			Assert.Equal((year - 30) + "-06-01", Ask("player/get", null).Value<string>("birthday"));
			Assert.Equal("s29722", PopupHeader(hub));

			Assert.Equal(0, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SKULLS));
			Assert.Equal(0, Ask("inventory/get", null)["currencies"][2].Value<int>("amount"));
			Assert.True(hub.StoreManager.IsStorePaymentRunning);

			// The restricted account sees its paid currency in the settings.
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Settings/Inactive");
			Click(menu, "Tabs/Settings/Content/PaidCurrencyInfo");
			Assert.Equal(LocaUtil.Localize("paid_currency_text", "%AMOUNT%", "0"), hub.DialogManager.GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG).GetComponent<PopUpViewModel>().text.text);

			// On a device in Germany, another account confirms the purchase contract before the
			// store is asked; the store's answer is unpaid all the same.
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			try
			{
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
				PlayerPrefs.SetString(ToySdk.ToyClient.DeviceAccountKey, "hans@example.de");
				shop = OpenShop();
				hub = ObjectManagerHub.Instance;
				Click(shop.tabGrid.GetComponentsInChildren<TabRef>()[1]);
				Click(Price(shop, 2));
				Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.PURCHASE_AGREEMENT_DIALOG));
				Assert.False(hub.StoreManager.IsStorePaymentRunning);
				Click(PopupButtons(hub, DIALOG_TYPE.PURCHASE_AGREEMENT_DIALOG)[1]);
				Assert.True(hub.StoreManager.IsStorePaymentRunning);
				Assert.Equal(0, Ask("inventory/get", null)["currencies"][2].Value<int>("amount"));
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentCulture = culture;
				culture.ClearCachedData();
			}
		}
	
		/// <summary>Runs the commands on the server as another player, then as the player again.</summary>
		internal static void AsPlayer(string playerId, ObjectManagerHub hub, System.Action commands)
		{
			Server.DServer.RequestHandler.Server.SetUserId(playerId);
			commands();
			Server.DServer.RequestHandler.Server.SetUserId(hub.Player.GetId());
		}

		/// <summary>The chat panel of another player's game, its client connected to the chat under the name.</summary>
		static ChatUIController OtherGamesChat(string name, out Common.Chat.SocketChatController client)
		{
			ChatUIController panel = new GameObject(name + "Chat").AddComponent<ChatUIController>();
			panel.chatLog = panel.gameObject.AddComponent<UILabel>();
			client = new Common.Chat.SocketChatController();
			client.BindUI(panel);
			client.Connect(new Matrix.Jid(name));
			return panel;
		}

		/// <summary>Taps the first letter of the log's line (where the label stand-in prints it).</summary>
		static void TapLine(UILabel log, int line)
		{
			UICamera.lastHit.point = log.transform.TransformPoint(log.localCorners[1] + new Vector3(log.fontSize * 0.25f, -log.fontSize * (line + 0.5f)));
			Click(log);
		}

		[Fact]
		public void FriendsAreRequestedFromThePlayersOptionsAcceptedFromTheMailboxAndWhisperedInTheChat()
		{
			ObjectManagerHub hub = StartGame();
			Ask("setplayername/add", "{ userName: 'ann' }");
			AsPlayer("bob-id", hub, () => Ask("setplayername/add", "{ userName: 'bob' }"));

			// The side menu stands beside the village's HUD.
			VillageTests.EnterVillage(false);
			hub = ObjectManagerHub.Instance;
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Chat/Inactive");
			ChatUIController chat = menu.GetComponent<ChatUIController>();
			PlayerOptions options = menu.GetComponentInChildren<PlayerOptions>();
			Transform buttons = options.buttonGrid.transform;

			// Bob's and carl's games are connected to the chat too, under their names; a line in
			// the room starts with its sender's name, as a link.
			Common.Chat.SocketChatController bob, carl;
			ChatUIController bobsChat = OtherGamesChat("bob", out bob);
			ChatUIController carlsChat = OtherGamesChat("carl", out carl);
			bob.SendMessage("hi", ChatType.Global);
			carl.SendMessage("hey", ChatType.Global);
			Assert.EndsWith("[url=carl][u]carl[/u][-][/url] hey", chat.chatLog.text.TrimEnd());
			// A tap on carl's name: no player has it, so the options and their Add button hide.
			TapLine(chat.chatLog, 1);
			Assert.False(options.childPanel.gameObject.activeSelf);
			Assert.False(buttons.Find("Add").gameObject.activeSelf);
			TapLine(chat.chatLog, 0);
			Assert.Equal("bob", options.selectedPlayer.text);
			Assert.False(buttons.Find("Remove").gameObject.activeSelf);
			Click(buttons, "Add");
			Assert.Equal("Friend Added", PopupHeader(hub));
			Assert.True(hub.FriendManager.HaveISentRequest("bob-id"));

			Click(buttons, "Whisper");
			chat.input.value = "hello bob";
			Click(menu, "Tabs/Chat/Content/Send");
			// The player chats under the name the server holds, his own line no link.
			Assert.EndsWith("<URL i=ann>#a0a0a0FF</URL> hello bob", chat.chatLog.text.TrimEnd());
			Assert.Contains("hello bob", bobsChat.chatLog.text);
			Assert.DoesNotContain("hello bob", carlsChat.chatLog.text);
			Assert.Equal(string.Empty, chat.input.value);

			AsPlayer("bob-id", hub, () =>
			{
				JObject request = (JObject)Ask("message/getMessageList", null)["messages"][0];
				Assert.Equal((int)MessageUtil.MessageType.FriendRequest, request.Value<int>("type"));
				Assert.Equal(hub.Player.GetId(), request["attachments"][0].Value<string>(CommonStrings.FRIEND_ID));
				Ask("friend/request", "{ friendId: '" + hub.Player.GetId() + "' }");
			});
			// The request sent while the game runs is in the mailbox that the HUD's button opens.
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			GameObject mailbox = hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES);
			Assert.False(hub.FriendManager.IsFriend("bob-id"));
			Click(mailbox.GetComponentInChildren<MessageReference>().transform, "Claim");
			Assert.True(hub.FriendManager.IsFriend("bob-id"));
			AsPlayer("bob-id", hub, () => Assert.Equal(hub.Player.GetId(), Ask("friend/all", null)["friends"][0].Value<string>()));

			// The device's account has no social network, so its friend list is not offered.
			Click(menu, "Tabs/Social/Inactive");
			Assert.False(menu.transform.Find("Tabs/Social/Content/Network").gameObject.activeSelf);
		}
	
		[Fact]
		public void QuestsComeFromTheServerCountTheGamesEventsAndShowTheirRewardsAndNewQuestsInTheDungeon()
		{
			// A new player's quests are the game's: the quest table's story quest and one daily.
			ObjectManagerHub hub = StartGame();
			Assert.Single(hub.QuestList.GetQuestsByType(QuestType.Daily));
			// The server announced them (messages 1 and 2); a mail of 5 skulls joins them.
			JObject mail = Ask("message/getMessageList", null);
			((JArray)mail["messages"]).Add(JObject.Parse("{ id: 3, type: 5, attachments: [ { messageType: 1, id: 2, amount: 5 } ], meta_data: { data: {} } }"));
			Ask("message/set", mail.ToString());
			// The village's side menu shows the story quest as new in its quests tab, then closes it.
			hub = StartGame(true);
			VillageTests.VisitVillage();
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Quests/Inactive");
			Assert.True(menu.transform.Find("Tabs/Quests/Content/Quests").GetComponentInChildren<QuestRef>().newBadge.activeSelf);
			Click(menu, "Tabs/Quests/Active");
			QuestInstance quest = hub.QuestList.GetQuestsByType(QuestType.Story)[0];
			Assert.True(quest.IsNew);

			DungeonInstance.Create(1, 0).StartDungeon();
			FloorScene.EnterFloor();
			GameObject rewards = hub.DialogManager.GetDialog(DIALOG_TYPE.QUEST_REWARDS_DIALOG);
			Assert.Equal(CurrencyUtil.GetCurrencyLocalizedName(CURRENCY_IDs.SKULLS) + ": " + TextUtil.FormatInteger(5), rewards.GetComponentInChildren<MessageReference>().body.text);
			Click(rewards.GetComponentInChildren<MessageReference>().transform, "Claim");
			// The skulls claimed count for the quest on the game's side, and on the server's,
			// which sends the quest's reward.
			Assert.Equal(5, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SKULLS));
			Assert.Equal(5, quest.objective.currentValue);
			Assert.True(hub.QuestList.GetQuestsByType(QuestType.Story)[0].IsObjectiveCompleted());
			JObject reward = (JObject)Ask("message/getMessageList", null)["messages"].Last;
			Assert.Equal((int)MessageUtil.MessageType.StoryQuestReward, reward.Value<int>("type"));
			Assert.Equal(30, reward["attachments"][0].Value<int>("amount"));

			Click(rewards, "Close");
			GameObject banner = hub.DialogManager.GetDialog(DIALOG_TYPE.QUEST_DIALOG);
			Assert.Equal(LocaUtil.Localize("quest_skulls"), banner.GetComponentInChildren<QuestRef>().questName.text);
			Assert.True(banner.GetComponentInChildren<QuestRef>().newBadge.activeSelf);
			// The banner stretches over the dialog's quest rows, here its one row.
			UIWidget strip = banner.transform.Find("Banner").GetComponent<UIWidget>();
			Assert.Same(banner.GetComponentInChildren<QuestRef>().transform, strip.leftAnchor.target);
			Assert.Same(banner.GetComponentInChildren<QuestRef>().transform, strip.rightAnchor.target);
			Click(banner, "Accept");
			Assert.Empty(MessageUtil.GetMessagesOfType(MessageUtil.MessageType.NewQuest).FindAll(m => m.GetData<int>("quest_instance_id") == 1));

			GameObject dailies = hub.DialogManager.GetDialog(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI);
			Assert.Equal(TextUtil.FormatCapped(0, 2), dailies.GetComponentInChildren<QuestRef>().progress.text);
			Click(dailies, "Close");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI));
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.QUEST_DIALOG));

			// Back in the village, the side menu's quests tab shows the quest seen as no longer new.
			VillageTests.VisitVillage();
			Click(menu, "Tabs/Quests/Inactive");
			Assert.False(menu.transform.Find("Tabs/Quests/Content/Quests").GetComponentInChildren<QuestRef>().newBadge.activeSelf);
		}
	
		/// <summary>The keep upgraded in the village by its buttons, which finishes the keep's daily.</summary>
		static void UpgradeTheKeep()
		{
			UIDialogTrigger keep = VillageTests.AddBuilding("keep", Village.Buildings.BUILDING_IDs.KEEP, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Click(VillageTests.OpenFromOverview(keep, 1, DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>().buttonBuy);
		}

		/// <summary>A run: the crypt entered from the world map's panel, its floor.</summary>
		static void EnterFloorFromMap()
		{
			WorldMapScene.Create();
			WorldMapTests.OpenArea().enterButton.SendMessage("OnClick");
			FloorScene.EnterFloor(null, null);
		}

		[Fact]
		public void AFinishedDailysRewardIsClaimedInTheDailiesDialogWhichThenStaysClosed()
		{
			// A player with 500 gold; the first floor (entered as the intro's, not from the map)
			// shows the quests the server gave, and their dialogs are closed.
			StartGame();
			Ask("inventory/set", "{ '0': 500 }");
			ObjectManagerHub hub = StartGame(true);
			DungeonInstance.Create(1, 0).StartDungeon();
			FloorScene.EnterFloor();
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.QUEST_DIALOG), "Accept");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI), "Close");

			// In the village the keep's upgrade finishes the daily; the mailbox that the HUD's
			// button opens brings its reward, which the next floor's dailies dialog holds to claim.
			VillageTests.VisitVillage();
			UpgradeTheKeep();
			VillageTests.LeaveBuilding();
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			EnterFloorFromMap();
			GameObject dailies = hub.DialogManager.GetDialog(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI);
			Click(dailies.GetComponentInChildren<MessageReference>().transform, "Claim");
			Click(dailies, "Close");

			// Neither the next run of the session nor one after a restart brings the dialog back,
			// and the reward is in the wallet as on the server.
			EnterFloorFromMap();
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI));
			hub = WorldMapScene.Login(false);
			EnterFloorFromMap();
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI));
			Assert.Equal(Ask("inventory/get", null)["currencies"][0].Value<int>("amount"), hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
		}

		[Fact]
		public void ASkullsQuestsProgressAfterARestartIsTheServers()
		{
			// Two mails' skulls, accepted in the mailbox that the HUD's button opens, count for the
			// story quest on both sides.
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			Ask("message/set", @"{ messages: [
				{ id: 3, type: 13, attachments: [ { messageType: 1, id: 2, amount: 1 } ], meta_data: { data: {} } },
				{ id: 4, type: 13, attachments: [ { messageType: 1, id: 2, amount: 2 } ], meta_data: { data: {} } } ] }");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES).GetComponent<MessageViewModel>().acceptAllBtn);

			// After a restart, the game holds the quest's progress as the server does: the wallet's
			// skulls, loaded, are no gain.
			hub = StartGame(true);
			int onServer = Ask("quest/get", null)["story"][0]["objective"].Value<int>("currentValue");
			Assert.Equal(new[] { 3, 3 }, new[] { onServer, hub.QuestList.GetQuestsByType(QuestType.Story)[0].objective.currentValue });
		}

		[Fact]
		public void TheServerAnnouncesTheQuestsItGivesAndGivesTheDailiesAnewOnANewDay()
		{
			// The side menu's quests tab marks the story quest that the server gave as new. A mail
			// of 20 skulls waits.
			VillageTests.EnterVillage();
			Ask("inventory/set", "{ '0': 500 }");
			JObject mail = Ask("message/getMessageList", null);
			((JArray)mail["messages"]).Add(JObject.Parse("{ id: 3, type: 13, attachments: [ { messageType: 1, id: 2, amount: 20 } ], meta_data: { data: {} } }"));
			Ask("message/set", mail.ToString());
			VillageTests.EnterVillage(false);
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Quests/Inactive");
			Assert.True(menu.transform.Find("Tabs/Quests/Content/Quests").GetComponentInChildren<QuestRef>().newBadge.activeSelf);

			// A day passes on the server's clock; the keep's upgrade to its last level, the day's
			// first request, finishes the day's daily, the keep's, given anew first; the mailbox,
			// opened by the HUD's button, lists them, and its skulls are accepted.
			Engine.Frame(24 * 60 * 60f);
			UpgradeTheKeep();
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES).GetComponent<MessageViewModel>().acceptAllBtn);

			// After a restart, which renews nothing, the floor shows the story quest's reward, the
			// new story quest, then the dailies' dialog with the day's daily finished on both
			// sides; its reward, the only one, claimed by its button, and the story quest's are the
			// wallet's gold, as on the server.
			hub = WorldMapScene.Login(false);
			EnterFloorFromMap();
			GameObject rewards = hub.DialogManager.GetDialog(DIALOG_TYPE.QUEST_REWARDS_DIALOG);
			Click(rewards.GetComponentInChildren<MessageReference>().transform, "Claim");
			Click(rewards, "Close");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.QUEST_DIALOG), "Accept");
			JToken daily = Ask("quest/get", null)["daily"][0];
			Assert.Equal("daily_keep", daily.Value<string>("idString"));
			Assert.Equal(new[] { 2, 2 }, new[] { daily["objective"].Value<int>("currentValue"), hub.QuestList.GetQuestsByType(QuestType.Daily)[0].objective.currentValue });
			Click(Assert.Single(hub.DialogManager.GetDialog(DIALOG_TYPE.DAILY_QUEST_UPDATE_UI).GetComponentsInChildren<MessageReference>()).transform, "Claim");
			Assert.Equal(new[] { 30 + 20, 30 + 20 }, new[] { Ask("inventory/get", null)["currencies"][0].Value<int>("amount"), hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD) });

			// The next day (two on the clock, which the restart set back to today), the mailbox
			// opened by the HUD's button brings that day's daily: with the keep at its last level,
			// the keep's daily can't be finished and is left out for the skulls'.
			Engine.Frame(2 * 24 * 60 * 60f);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			Assert.Equal("daily_skulls", Ask("quest/get", null)["daily"][0].Value<string>("idString"));
		}

		[Fact]
		public void AchievementsComeFromTheServerCountItsObjectivesAndPayTheirRewardOnce()
		{
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			Assert.Equal(2, hub.AchievementManager.GetAchievements().Length);
			// The side menu's achievements tab, shown and closed before the mailbox's skulls,
			// shows them reached when it is shown again in the same session.
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Achievements/Inactive");
			Click(menu, "Tabs/Achievements/Active");
			Ask("message/set", "{ messages: [ { id: 3, type: 13, attachments: [ { messageType: 1, id: 2, amount: 10 } ], meta_data: { data: {} } } ] }");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES).GetComponent<MessageViewModel>().acceptAllBtn);

			Click(menu, "Tabs/Achievements/Inactive");
			SideMenuAchievementRef[] cells = menu.transform.Find("Tabs/Achievements/Content/Grid").GetComponentsInChildren<SideMenuAchievementRef>();
			Assert.Equal(new[] { "Skull Collector", "Lord of the Keep" }, System.Array.ConvertAll(cells, cell => cell.achievementName.text));
			Assert.Equal(new[] { 0f, 200f }, System.Array.ConvertAll(cells, cell => cell.transform.localPosition.x));
			Assert.True(cells[0].ReadyToClaim());
			Assert.False(cells[1].ReadyToClaim());
			Assert.True(menu.transform.Find("Tabs/Achievements/Content/InfoBadge").gameObject.activeSelf);

			Click(cells[0].claimButton);
			Assert.Equal(50, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.False(cells[0].claimButton.gameObject.activeSelf);
			Assert.Equal(50, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
			Assert.NotNull(Ask("Achievement/claim", "{ id: 1 }")["error"]);
		}

		[Fact]
		public void OfferBannersAreAskedForAsTheGameGoesAndTheAdsStandInShowsNone()
		{
			ObjectManagerHub hub = StartGame();
			Assert.IsType<Common.Banner.TapjoyBannerManager>(hub.BannerManager);
			new GameObject("Village").AddComponent<Village.VillageController>();
			Engine.Run(1);
			HeroViewModel hud = hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>();
			Assert.False(hud.eventButton.transform.parent.gameObject.activeSelf);

			hud.OnEventClicked();
			hub.BannerManager.ShowSequence(new System.Collections.Generic.List<Common.Banner.BannerPlacement> { Common.Banner.BannerPlacement.EnterShop1, Common.Banner.BannerPlacement.EnterShop2 });
			bool closed = false;
			hub.BannerManager.ShowBanner(Common.Banner.BannerPlacement.UsernameSet, () => closed = true);
			Assert.True(closed);
			Assert.False(hub.BannerManager.IsPlacementLoaded(Common.Banner.BannerPlacement.EventButton));
		}

		[Fact]
		public void AFunnelStepGoesToEveryTrackerAndTheMATStandInKeepsIt()
		{
			ObjectManagerHub hub = StartGame();
			MATSDK.MATBinding.MeasuredEvents.Clear();
			hub.TutorialManager.TrackFunnelEvent(Common.Tracking.Funnel.First_Castle, Common.Tracking.FunnelEvent.library_closed);
			Assert.Equal(new[] { Common.Tracking.TrackerUtil.BuildEventKey(Common.Tracking.FunnelEvent.library_closed) }, MATSDK.MATBinding.MeasuredEvents);
		}

		[Fact]
		public void TheHudsHeroButtonIsBadgedForNewLootAndForATraitTheHeroCanUnlock()
		{
			ObjectManagerHub hub = StartGame();
			new GameObject("Village").AddComponent<Village.VillageController>();
			Engine.Run(1);
			Transform button = hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).transform.Find("InventoryButton");
			InfoBadge badge = button.Find("Badge").GetComponent<InfoBadge>();
			Assert.False(badge.gameObject.activeSelf);

			Ask("message/set", "{ messages: [ { id: 3, type: 13, attachments: [ { messageType: 2, id: 0, amount: 2 } ], meta_data: { data: {} } } ] }");
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES).GetComponent<MessageViewModel>().acceptAllBtn);
			Assert.True(hub.InventoryManager.GetInventory().HasItems(0, 2));
			Assert.Equal(InfoBadge.State.Attention, badge.state);
			Assert.True(badge.gameObject.activeSelf);

			Click(button);
			Assert.False(badge.gameObject.activeSelf);

			Common.Hero.Hero hero = hub.HeroManager.GetActiveHero();
			hero.getHeroData().GainXP(100);
			hub.HeroManager.SelectHero(hero.GetID());
			Assert.Equal(InfoBadge.State.Attention, badge.state);
		}

		[Fact]
		public void TheSideMenusTabsWorkOnTheSessionsSecondVisitToTheVillage()
		{
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			// A tab, a tap beside the menu, which closes it, and the tab buttons still shown.
			GameObject menu = hub.DialogManager.GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG);
			Click(menu, "Tabs/Quests/Inactive");
			Click(menu, "TapToClose");
			Assert.True(menu.transform.Find("Tabs/Quests/Inactive").gameObject.activeInHierarchy);
			Click(menu, "Tabs/Quests/Inactive");
			Assert.True(menu.transform.Find("Tabs/Quests/Content").gameObject.activeInHierarchy);
			// To the world map by the village's way out, and back by the map's village button.
			UISceneTrigger exit = new GameObject("WorldMapExit").AddComponent<UISceneTrigger>();
			exit.sceneName = ObjectManagerHub.WorldMapScene;
			exit.trackingConditions = new UISceneTrigger.TrackingCondition[0];
			Click(exit);
			WorldMapScene.Create();
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.WORLD_MAP).GetComponent<WorldMap.WorldMapUI>().villageBtn);
			new GameObject("VillageController").AddComponent<Village.VillageController>();
			Engine.Run(3);

			Click(menu, "Tabs/Settings/Inactive");
			Assert.True(menu.transform.Find("Tabs/Settings/Content").gameObject.activeInHierarchy);
		}
	}
}
