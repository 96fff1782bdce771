using Common.Dungeon;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using WorldMap.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Entering a dungeon from the world map's panel, with the dungeon keys it spends.
	/// </summary>
	public class DungeonEntryTests
	{
		static int ServerKeys()
		{
			int amount = -1;
			GameServer.Send(Request.DUNGEON_KEYS, null, reply => amount = reply["dungeon_keys"].Value<int>("amount"));
			Engine.Run(1);
			return amount;
		}

		[Fact]
		public void TheEnterButtonSpendsAKeyAndLoadsTheDungeonBehindThePreDungeonDialog()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			WorldMapScene.Create();
			DungeonKeys keys = hub.InventoryManager.GetDungeonKeys();
			Assert.Equal(5, keys.GetKeyCount());
			Assert.Equal(5, keys.GetMaxKeys());

			WorldMapTests.Click(WorldMapTests.OpenArea().enterButton);

			DungeonInstance dungeon = hub.currentActivity.mDungeon;
			Assert.Equal(1, dungeon.GetId());
			Assert.True(dungeon.Started());
			Assert.Equal(4, keys.GetKeyCount());
			Assert.Equal(4, ServerKeys());
			Assert.NotNull(hub.DialogManager.GetDialog(DIALOG_TYPE.PRE_DUNGEON_DIALOG).GetComponent<PreDungeonController>());
			Assert.Equal("crypt", Application.loadedLevelName);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.WORLD_MAP));
			Assert.Equal(1, hub.DungeonManager.TakeLastEnteredDungeon());
		}

		[Fact]
		public void ADifficultyWhoseMapIsLockedCannotBeEntered()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			WorldMapScene.Create();
			WorldMapDungeonViewModel panel = WorldMapTests.OpenArea();
			panel.pageNav.NextPage();
			Engine.Run(2);

			WorldMapTests.Click(panel.enterButton);

			Assert.Null(hub.currentActivity.mDungeon);
			Assert.Equal(5, hub.InventoryManager.GetDungeonKeys().GetKeyCount());
			GameObject popup = hub.DialogManager.GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			Assert.Equal("Score higher in the dungeons to unlock this difficulty.", popup.GetComponent<PopUpViewModel>().text.text);
		}

		[Fact]
		public void WithoutKeysTheRefillDialogOpensAndTheKeyTheRefillBringsIsTheServersToo()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			DungeonKeys keys = hub.InventoryManager.GetDungeonKeys();
			// Five runs spend the five keys, here and on the server: each is entered from the map
			// and left by the start room's exit, back to the map behind the loading screen.
			WorldMapScene.Create();
			for (int i = 0; i < 5; i++)
			{
				WorldMapTests.Click(WorldMapTests.OpenArea().enterButton);
				hub.currentActivity.mDungeon.WinLevel();
				WorldMapScene.Create();
			}
			Assert.Equal(0, keys.GetKeyCount());
			Assert.Equal(0, ServerKeys());

			WorldMapDungeonViewModel panel = WorldMapTests.OpenArea();
			WorldMapTests.Click(panel.enterButton);
			Assert.Null(hub.currentActivity.mDungeon);
			// The dialog shows the keys and the time to the next one.
			GameObject refill = hub.DialogManager.GetDialog(DIALOG_TYPE.DUNGEONKEYS_REFILL_DIALOG);
			UILabel amount = refill.transform.Find("Keys/Amount").GetComponent<UILabel>();
			UILabel timer = refill.transform.Find("Keys/Timer Label").GetComponent<UILabel>();
			Engine.Frame();
			Assert.Equal(TextUtil.FormatRatio(0, 5), amount.text);
			int left = Mathf.FloorToInt(keys.GetTimeUntilNextKey());
			Assert.Equal(string.Format("{0}:{1:D2}", left / 60, left % 60), timer.text);

			// The game's clock brings a key back, here and on the server, which counts by the same rule.
			Engine.Frame(hub.Static.PlayerSettings.DungeonKeys.replenish_time + 1f);
			Assert.Equal(1, keys.GetKeyCount());
			Assert.Equal(1, ServerKeys());
			Engine.RunFor(1f);
			Assert.Equal(TextUtil.FormatRatio(1, 5), amount.text);
			refill.transform.Find("Close").SendMessage("OnClick");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.DUNGEONKEYS_REFILL_DIALOG));
			// The crypt tapped again shows the panel anew, its enter button back.
			WorldMapScene.Tap(WorldMapTests.Node(1));
			Engine.RunFor(2f);
			panel = hub.DialogManager.GetDialog(DIALOG_TYPE.WORLD_MAP).GetComponentInChildren<WorldMapDungeonViewModel>();
			Assert.True(panel.enterButton.gameObject.activeInHierarchy);
			WorldMapTests.Click(panel.enterButton);
			Assert.NotNull(hub.currentActivity.mDungeon);
			Assert.Equal(0, keys.GetKeyCount());
			// The server spent it too.
			Assert.Equal(0, ServerKeys());
		}
	}
}
