/*
 * Tests the DummyServer directly and through GameServer in a running game: routing and saved
 * state, the new player's state after login and its survival across a restart, the request queue,
 * and for each handler one answered command and one refused. The game tests restart with
 * StartGame, which rebuilds the scene while the server's saved state stays, and empty PlayerPrefs
 * first so each begins from a new player.
 */
using System.Collections.Generic;
using Blueprint.Factory;
using ClientData;
using Common.Item;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServerTests
	{
		[Fact]
		public void DummyServerRoutesByStorageKeyAndKeepsStateAcrossSave()
		{
			PlayerPrefs.DeleteAll();
			DummyServer server = new DummyServer();
			server.SetUserId("ann");
			server.SendRequest("Achievement/set", new JObject { { "wins", 3 } }, null);
			server.SaveAllHandlers();

			// A second server for the same user answers from what the first saved, so the state
			// outlives the server object.
			DummyServer restarted = new DummyServer();
			restarted.SetUserId("ann");
			JObject answer = null;
			Request request = restarted.SendRequest("Achievement/get", new JObject(), message => answer = message);

			Assert.NotNull(request);
			Assert.Equal(3, answer.Value<int>("wins"));
			// A three-part path gets no Request and its callback never runs, so answer still holds
			// the earlier result.
			Assert.Null(restarted.SendRequest("Achievement/get/more", new JObject(), message => answer = null));
			Assert.NotNull(answer);
		}

		/// <summary>The first scene, run until the device login and the player's state are done.</summary>
		static ObjectManagerHub StartGame()
		{
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		/// <summary>Sends the command as the game does; its answer, or its error answer.</summary>
		static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			GameServer.Send(command, payload == null ? null : JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		[Fact]
		public void AfterTheLoginThePlayersStateArrivesThroughTheManagersAndSurvivesARestart()
		{
			PlayerPrefs.DeleteAll();
			ObjectManagerHub hub = StartGame();

			Assert.True(GameServer.IsReady);
			// A new player has seven living heroes; a skill starts at level 0 when it needs an
			// unlock item and at level 1 otherwise.
			Assert.Equal(7, hub.HeroManager.GetAliveHeroCount());
			string activeHero = hub.HeroManager.GetActiveHero().getHeroData().name;
			foreach (IBlueprint skill in hub.Static.SkillInfo.SkillBlueprintList())
			{
				Assert.Equal(((Game.Skill.SkillDescription)skill).unlockItemId > 0 ? 0 : 1, hub.SkillManager.Get(((BlueprintBase)skill).id).level);
			}
			Assert.Equal(InventoryManager.DefaultBackpackSlots, hub.InventoryManager.GetInventory().slots.Count);
			Assert.Equal(2, hub.QuestList.GetQuests().Count);

			Assert.Equal(1, hub.BuildingManager.VillageLevel());

			// 620 gold leaves 120 after the restart, so the building upgrade costs 500 gold.
			Ask("inventory/set", "{ '0': 620, '4': 100 }");
			Ask("upgradeBuilding", "{ level_id: 1 }");
			hub.ClientVariables.SetVariable(ClientVariableType.CustomSettings, "left hand");
			Engine.Run(1);
			hub = StartGame();

			Assert.Equal(120, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(2, hub.BuildingManager.VillageLevel());
			Assert.Equal("left hand", hub.ClientVariables.GetVariable(ClientVariableType.CustomSettings));
			Assert.Equal(activeHero, hub.HeroManager.GetActiveHero().getHeroData().name);
			// The server's 100 XP are level 2: the map's arena, open from level 2, is open.
			WorldMapScene.Create();
			Engine.Run(1);
			Assert.True(Object.FindObjectOfType<WorldMap.WorldMapArenaNode>().teleporterActiveGO.activeSelf);
		}

		[Fact]
		public void AFailingHandlerOrARequestSentFromACallbackLeavesTheQueueWorking()
		{
			PlayerPrefs.DeleteAll();
			DummyServer server = new DummyServer();
			List<string> answers = new List<string>();
			// Both requests are queued before Connect; the login without a payload is answered on
			// its error callback, and the create's callback sends a third request from inside the
			// callback.
			server.SendRequest(new Request("login/login_submit", null, message => answers.Add("answered"), RequestType.Normal, message => answers.Add("error")));
			server.SendRequest(new Request("login/login_create", new JObject { { "key", "cy" }, { "password", "pw" } }, message =>
			{
				answers.Add("created " + message["key"]);
				server.SendRequest(new Request("login/login_submit", new JObject { { "key", "cy" }, { "password", "pw" } }, answer => answers.Add("logged in " + answer["result"])));
			}));
			Assert.Empty(answers);

			server.Connect();
			server.Connect();
			server.Connect();

			// After three Connect calls all three answers arrived in the order sent, so neither
			// the error nor the nested send stopped the queue.
			Assert.Equal(new[] { "error", "created cy", "logged in 0" }, answers);
		}

		[Theory]
		[InlineData("ClientVariablesRequest", null, "variables", "VariableChangeRequest", "{ value: 'x' }")]
		[InlineData("rerollHero", null, "s14058", "withdrawHero", "{ id: 999 }")]
		[InlineData("item/all", null, "inventory", "item/openChest", "{ type: 300, key: 310 }", true)]
		[InlineData("inventory/get", null, "currencies", "item/getSlotUpgradePrice", null)]
		[InlineData("get_skill", "{}", "list", "skill/up_skill", null)]
		[InlineData("Crafting/getRecipes", null, "recipes", "Crafting/constructEquipableItem", "{ recipe_id: 999, level: 0 }", true)]
		[InlineData("dungeon/info", null, "dungeons", "dungeon/keys/all", null)]
		[InlineData("message/getMessageList", null, "messages", "s20177", "{ s20275: 5 }", true)]
		[InlineData("content_quest_path", null, "story", "quest/get_all", null)]
		[InlineData("getFamilyTree", null, "paths", "upgradeTraitPath", "{ path_id: 1 }", true)]
		[InlineData("arena/start", "{ arena_id: 1 }", "wave", "arena/start", "{ device: 'd' }")]
		[InlineData("building/all", null, "buildings", "upgradeBuilding", "{ level_id: 2 }", true)]
		[InlineData("Crafting/getRecipes", null, "recipes", "Crafting/constructEquipableItem", "{ recipe_id: 1, level: 0 }")]
		[InlineData("timedchest/all", null, "chests", "timedchest/open", "{ id: 2 }")]
		[InlineData("item/all", null, "stash", "craftWeapon", "{ recipe_id: 'none', item_id: 500 }")]
		[InlineData("request-name", "{ id: 0, type: 0 }", "status", "sacrificeHero", "{ id: 999 }", true)]
		[InlineData("s28071", "{ s6779: 0 }", "s28299", "s28322", "{ s29795: 'no receipt' }", true)]
		public void EachHandlerAnswersFromItsInputAndRefusesAMistake(string command, string payload, string answerKey, string mistake, string mistakePayload, bool refusedOnTheErrorPath = false)
		{
			PlayerPrefs.DeleteAll();
			StartGame();

			JObject answer = Ask(command, payload);
			Assert.NotNull(answer[answerKey]);
			// Ask routes both callbacks to one variable, so the missing 'error' key shows the
			// command was answered normally.
			Assert.Null(answer["error"]);
			// A refusal that the caller's callback can't read comes on the error path only.
			bool answered = false;
			JObject refusal = null;
			GameServer.Send(mistake, mistakePayload == null ? null : JObject.Parse(mistakePayload), message => { answered = true; refusal = message; }, RequestType.Normal, message => refusal = message);
			Engine.Run(1);
			Assert.NotNull(refusal["error"]);
			// When the row's last flag is set, the success callback must not have run at all.
			Assert.False(refusedOnTheErrorPath && answered);
		}
	}
}
