/*
 * Tests that drive the hero features through the game's own screens, buttons and HeroManager, then
 * check both the client state and what the DummyServer reports. Each test builds a fresh game with
 * StartGame, runs frames with Engine.Run, Engine.RunFor or Engine.Frame so requests and animations
 * finish, and uses Ask to read or seed server data directly. RestartGame reloads the client while
 * keeping PlayerPrefs and the server's data, so it shows what the server actually persisted.
 * Helpers build the village pieces the tests need and open dialogs: hero room stages, overview
 * tabs and the family tree.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Dungeon;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using UIManagement;
using UnityEngine;
using Village;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The heroes after the login, as the game's screens and HeroManager drive them against the
	/// DummyServer.
	/// </summary>
	public class HeroTests
	{
		/// <summary>
		/// Starts a first session: it clears the engine and PlayerPrefs, builds the first scene and
		/// runs ten frames so the login and loading requests can answer, then returns the hub
		/// singleton those frames filled.
		/// </summary>
		static ObjectManagerHub StartGame()
		{
			Engine.Reset();
			// Clearing PlayerPrefs is the only difference from RestartGame, which keeps them so
			// local choices carry across the restart.
			PlayerPrefs.DeleteAll();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		/// <summary>The game started again on the same device, so the player's state comes anew.</summary>
		static ObjectManagerHub RestartGame()
		{
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		/// <summary>
		/// Sends one request and returns its answer. The same callback serves success and failure,
		/// so the result is whichever message arrived, and it stays null if nothing comes within
		/// the single frame run here. A null payload is sent as null. Otherwise it is parsed with
		/// JObject.Parse, which also accepts the unquoted keys and single-quoted strings the tests
		/// write.
		/// </summary>
		static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			GameServer.Send(command, payload == null ? null : JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		/// <summary>
		/// Reads the server's roster size from the length of the owned array in getHeroList.
		/// </summary>
		static int OwnedOnServer()
		{
			return Ask("getHeroList", null).Value<JArray>("owned").Count;
		}

		/// <summary>A hero stage as the village scene holds it: platform, glow and spawn point.</summary>
		static HeroStage Stage(string name)
		{
			// The object stays inactive while its fields are filled, so HeroStage's Awake and
			// OnEnable run only on activation, when spawn point, glow, stage and canTrainGOs are
			// already set.
			GameObject go = new GameObject(name);
			go.SetActive(false);
			HeroStage stage = go.AddComponent<HeroStage>();
			stage.spawnPoint = new GameObject("Spawn");
			stage.spawnPoint.transform.parent = go.transform;
			stage.glow = new GameObject("Glow");
			stage.stage = go;
			stage.canTrainGOs = new List<GameObject>();
			go.SetActive(true);
			return stage;
		}

		/// <summary>
		/// Tapping a hero on a stage makes it active, lights only its glow and lifts its stage; the
		/// choice then survives a restart.
		/// </summary>
		[Fact]
		public void TheRosterStandsOnTheVillageStagesAndATapSelectsTheHeroWhoStaysActiveAfterARestart()
		{
			ObjectManagerHub hub = StartGame();
			List<HeroStage> stages = EnterHeroRoom();

			// Pick a stage whose hero is not the active one, so the tap must change the selection.
			HeroStage other = stages.Find(s => s.hero != null && s.hero != hub.HeroManager.GetActiveHero());
			Assert.NotNull(other);
			Assert.Equal(other.hero.GetName(), other.heroGO.name);
			Assert.False(other.glow.activeSelf);

			UICamera.onClick(other.heroGO);
			// A second and a half of frames lets the selection finish, including the stage's move
			// to a local y of 0.75.
			Engine.RunFor(1.5f);

			Assert.Same(other.hero, hub.HeroManager.GetActiveHero());
			Assert.True(other.glow.activeSelf);
			Assert.Equal(0.75f, other.transform.localPosition.y, 3);
			Assert.All(stages.FindAll(s => s != other), s => Assert.False(s.glow.activeSelf));
			LeaveHeroRoom();

			// After a restart the hero room makes the chosen hero the active one again.
			hub = RestartGame();
			// The restarted session needs a new room; the stages returned before the restart
			// belong to the destroyed scene.
			EnterHeroRoom();
			Assert.Equal(other.hero.GetID(), hub.HeroManager.GetActiveHero().GetID());
			LeaveHeroRoom();
		}

		/// <summary>
		/// Seeds a type 13 mail carrying 150 XP for the active hero, accepts it through the HUD and
		/// the mailbox, and then checks level thresholds.
		/// </summary>
		[Fact]
		public void HeroXpAcceptedFromTheMailboxTurnsIntoTheLevelsOfTheHeroLevelTable()
		{
			int heroId = StartGame().HeroManager.GetActiveHero().GetID();
			// A mail with XP for the hero waits on the server at the next start; the HUD's mail
			// button opens the mailbox, where it is accepted.
			Ask("message/set", "{ messages: [ { id: 1, type: 13, attachments: [ { messageType: 0, hero_id: " + heroId + ", xp: 150 } ], meta_data: { data: {} } } ] }");
			ObjectManagerHub hub = RestartGame();
			Hero hero = hub.HeroManager.FindHeroById(heroId);
			// Creating a VillageController brings up the HERO_HUD dialog within the next frame;
			// its mail button is then clicked through the UI.
			new GameObject("Village").AddComponent<VillageController>();
			Engine.Run(1);
			hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton.gameObject.SendMessage("OnClick");
			Engine.Run(2);
			hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES).GetComponent<Common.UI.MessageViewModel>().acceptAllBtn.gameObject.SendMessage("OnClick");
			Engine.Run(1);

			// 150 XP from the mail reaches level 2, and the server's roster agrees.
			Assert.Equal(2, hero.GetLevel());
			Assert.Equal(2, Ask("getHeroList", null)["owned"].First(h => h.Value<int>("id") == hero.GetID()).Value<int>("level"));
			Assert.Empty(Ask("message/getMessageList", null).Value<JArray>("messages"));
			// 149 more XP stays at level 2 and one more reaches 3, so level 3 starts exactly 150
			// XP after the mail's grant. A further 10000 XP leaves the level at 3, since the table
			// has no higher level.
			hero.getHeroData().GainXP(149);
			Assert.Equal(2, hero.GetLevel());
			hero.getHeroData().GainXP(1);
			Assert.Equal(3, hero.GetLevel());
			hero.getHeroData().GainXP(10000);
			Assert.Equal(3, hero.GetLevel());
		}

		/// <summary>
		/// Killing the active hero removes it from the alive count on both sides. A revive with a
		/// scroll then brings it back, but only once a scroll, item 32, is in the inventory.
		/// </summary>
		[Fact]
		public void AFallenHeroIsReportedAndComesBackForAScrollButNotWithoutOne()
		{
			ObjectManagerHub hub = StartGame();
			HeroManager heroes = hub.HeroManager;
			Hero fallen = heroes.GetActiveHero();

			fallen.Kill(false);
			Engine.Run(1);

			// The game starts with seven heroes, so one death leaves six, and the server's owned
			// list drops it too.
			Assert.Equal(6, heroes.GetAliveHeroCount());
			Assert.Equal(6, OwnedOnServer());
			Assert.Equal(1, fallen.GetCoins());
			// The dead hero is still found by id, which lets the revive act on the same object.
			Assert.Same(fallen, heroes.FindHeroById(fallen.GetID()));

			hub.currentActivity.SetActivity(DungeonInstance.Create(1, 0));
			// No scroll is held yet, so the hero stays dead and the server's roster is unchanged.
			heroes.ReviveActiveHero(ReviveCostType.SCROLL);
			Engine.Run(1);
			Assert.True(fallen.IsDead());
			Assert.Equal(6, OwnedOnServer());

			// Gives one of item 32; the revive below consumes it on both the client and the
			// server's ItemHandler.
			VillageTests.GiveItems(32, 1);
			heroes.ReviveActiveHero(ReviveCostType.SCROLL);
			Engine.Run(1);

			Assert.False(fallen.IsDead());
			Assert.Equal(7, heroes.GetAliveHeroCount());
			Assert.Equal(7, OwnedOnServer());
			Assert.Equal(0, hub.InventoryManager.GetInventory().GetItemCount(32));
			Assert.Equal(0, Server.DServer.RequestHandler.Server.GetHandler<Server.DServer.ItemHandler>().Count(32));
		}

		/// <summary>
		/// Kills five of the seven heroes and checks that the roster is topped back up to three,
		/// with the server holding the same ids in the same order.
		/// </summary>
		[Fact]
		public void ARosterThatFallsBelowThreeHeroesIsRefilledAndTheServerKnowsTheNewOne()
		{
			ObjectManagerHub hub = StartGame();
			HeroManager heroes = hub.HeroManager;

			// GetRange copies the first five into a new list, so deaths during the loop do not
			// disturb the enumeration. Each hero is selected first so the one killed is the active
			// hero.
			foreach (Hero hero in heroes.GetAliveHeroes().GetRange(0, 5))
			{
				heroes.SelectHero(hero.GetID());
				hero.Kill(false);
				Engine.Run(1);
			}

			// Seven minus five leaves two, so one recruit was added to reach three.
			Assert.Equal(3, heroes.GetAliveHeroCount());
			JArray owned = Ask("getHeroList", null).Value<JArray>("owned");
			Assert.Equal(heroes.GetAliveHeroes().ConvertAll(h => h.GetID()), owned.Select(h => h.Value<int>("id")).ToList());
			// No id of 0 means the added hero carries an id given by the server, not a
			// placeholder.
			Assert.DoesNotContain(0, owned.Select(h => h.Value<int>("id")));
		}

		/// <summary>
		/// Opens the hero building in the village, switches the active hero while it is open,
		/// checks its labels, then opens the overview and closes the dialog.
		/// </summary>
		[Fact]
		public void TheHeroInTheVillageShowsTheActiveHeroAndOpensItsOverview()
		{
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			UIDialogTrigger trigger = VillageTests.AddBuilding("heroes", Village.Buildings.BUILDING_IDs.NONE, DIALOG_TYPE.HERO_VILLAGE_DIALOG);
			// One frame lets the new building trigger initialise before it is clicked; ten seconds
			// of frames cover the camera move and the dialog's opening.
			Engine.Frame();
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			GameObject dialog = hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_VILLAGE_DIALOG);
			HeroVillageController village = dialog.GetComponent<HeroVillageController>();
			Hero hero = hub.HeroManager.GetAliveHeroes().Find(h => h != hub.HeroManager.GetActiveHero());

			// Selecting another hero while the dialog is open checks that the labels follow the
			// active hero, not the one shown when it opened.
			hub.HeroManager.SelectHero(hero.GetID());
			Engine.Run(2);

			Assert.Equal(hero.GetName(), village.heroName.text);
			Assert.Equal(TextUtil.FormatAmountLabel(hero.GetLevel()), village.heroLevel.text);
			Assert.Equal(HeroUtil.GetClassName(hero.GetClass()), village.heroClass.spriteName);

			village.overviewButton.gameObject.SendMessage("OnClick");
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_OVERVIEW_DIALOG));
			village.closeButton.gameObject.SendMessage("OnClick");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_VILLAGE_DIALOG));
		}

		/// <summary>The text of the hero's attribute, as the attribute lines give it.</summary>
		static string Shown(Hero hero, ITEM_EFFECT_TYPE type)
		{
			// Requests the list for this one attribute type only, so the single entry at index 0
			// is the wanted attribute, returned as its formatted value.
			return AttributeUtil.GetDisplayableHeroAttributeList(hero, false, false, new List<ITEM_EFFECT_TYPE> { type })[0].Value.GetFormattedValue();
		}

		/// <summary>The village's hero room, as its scene holds it: one stage for each class.</summary>
		static List<HeroStage> EnterHeroRoom()
		{
			// The bare hero model gets the Animator, collider and speech bubble components the
			// selection code reaches for on spawned heroes.
			GameObject model = new GameObject("HeroModel");
			model.AddComponent<Animator>();
			model.AddComponent<CapsuleCollider>();
			model.AddComponent<SpeechBubbleController>();
			GameObject room = new GameObject("HeroRoom");
			// As in Stage, HeroSelection stays inactive until its model, mapping and stages are
			// set. The frame after activation lets it place the roster on the stages, returned in
			// warrior, rogue, mage order.
			room.SetActive(false);
			HeroSelection selection = room.AddComponent<HeroSelection>();
			selection.heromodel = model;
			selection.stageMapping = new List<HeroSelection.StageMapping>();
			List<HeroStage> stages = new List<HeroStage>();
			foreach (Class heroClass in new[] { Class.warrior, Class.rogue, Class.mage })
			{
				HeroStage stage = Stage(heroClass.ToString());
				selection.stageMapping.Add(new HeroSelection.StageMapping { heroClass = heroClass, stage = stage });
				stages.Add(stage);
			}
			selection.stages = stages.ToArray();
			room.SetActive(true);
			Engine.Frame();
			return stages;
		}

		/// <summary>The room goes with the village scene, while the hub stays.</summary>
		static void LeaveHeroRoom()
		{
			// Finds the room by name, so each EnterHeroRoom must be matched by one call here
			// before the next room is built.
			Object.DestroyImmediate(GameObject.Find("HeroRoom"));
		}

		/// <summary>
		/// With 100 gold on the server, entering the hero room opens the recruit dialog for the
		/// drafted hero. A reroll swaps in a different hero and the gold ends at 100 again, and a
		/// double tap on recruit adds only one hero.
		/// </summary>
		[Fact]
		public void TheHeroRoomOffersTheDraftedRecruitWhoIsRerolledAndRecruitedOnceForTwoTaps()
		{
			// The intro's end brought the first recruit; the player has gold for a reroll.
			VillageTests.PassIntro();
			// The gold is seeded on the server before the restart so the restarted client loads
			// it.
			Ask("inventory/set", "{ '0': 100 }");
			ObjectManagerHub hub = RestartGame();
			// Sets the IntroTutorial value to 20 before the room is entered, which precedes the
			// recruit dialog appearing.
			hub.TutorialManager.pTutorialValues.SetValue(Tutorial.TutorialValue.IntroTutorial, 20, true, false);
			Hero first = hub.HeroManager.GetDrafting().GetHero();

			EnterHeroRoom();
			Engine.Run(2);
			GameObject dialog = hub.DialogManager.GetDialog(DIALOG_TYPE.RECRUIT_UI);
			Village.UI.RecruitViewModel recruit = dialog.GetComponent<Village.UI.RecruitViewModel>();
			Assert.Equal(Shown(first, ITEM_EFFECT_TYPE.STRENGTH), recruit.attributes[0].valueLabel.text);
			// Rows with a non-empty trait label must match the hero's trait count; rows without a
			// trait leave theirs empty.
			Assert.Equal(first.getHeroData().traits.Length, recruit.traitRefs.FindAll(t => t.traitType.text != "").Count);

			// The draft's price comes from the settings; a reroll gives it back and pays it again.
			Assert.Equal(TextUtil.FormatInteger(hub.Static.PlayerSettings.HeroDraftPrice), recruit.reroll.GetComponentInChildren<CurrencyRef>().amount.text);
			recruit.reroll.gameObject.SendMessage("OnClick");
			Engine.Run(1);
			Hero second = hub.HeroManager.GetDrafting().GetHero();
			Assert.NotEqual(first.GetID(), second.GetID());
			Assert.Equal(Shown(second, ITEM_EFFECT_TYPE.STRENGTH), recruit.attributes[0].valueLabel.text);
			// The client and the server both report 100 gold, so any cost of the reroll was not
			// kept on either side.
			Assert.Equal(100, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(100, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));

			// Two clicks in the same frame; the counts below show they recruit one hero only, and
			// that hero becomes the active one.
			recruit.recruit.gameObject.SendMessage("OnClick");
			recruit.recruit.gameObject.SendMessage("OnClick");
			Engine.Run(1);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.RECRUIT_UI));
			Assert.Same(hub.HeroManager.FindHeroById(second.GetID()), hub.HeroManager.GetActiveHero());
			Assert.Equal(7, hub.HeroManager.GetAliveHeroCount());
			Assert.Equal(7, OwnedOnServer());
			LeaveHeroRoom();
		}

		/// <summary>
		/// Opens the keep from its building overview and checks that the grid lists the seven alive
		/// heroes in roster order. It then selects the sixth entry and checks its dexterity label.
		/// </summary>
		[Fact]
		public void TheKeepShowsTheRosterAndTheSelectedHerosAttributesAndQuality()
		{
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			UIDialogTrigger trigger = VillageTests.AddBuilding("keep", Village.Buildings.BUILDING_IDs.KEEP, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Village.UI.KeepUIViewModel view = VillageTests.OpenFromOverview(trigger, 0, DIALOG_TYPE.KEEP_DIALOG).GetComponent<Village.UI.KeepUIViewModel>();
			Village.UI.HeroPoolReference[] entries = view.heroGrid.GetComponentsInChildren<Village.UI.HeroPoolReference>();
			Assert.Equal(7, entries.Length);
			Assert.Equal(hub.HeroManager.GetAliveHeroes().ConvertAll(h => h.GetName()), new List<Village.UI.HeroPoolReference>(entries).ConvertAll(e => e.heroName.text));

			// Triggering the entry's SelectedUIElement is the UI's tap path; one frame lets the
			// attribute panel refresh.
			entries[5].GetComponent<Common.UI.Elements.SelectedUIElement>().Trigger();
			Engine.Run(1);

			Hero shown = entries[5].GetHero();
			Assert.Equal(Shown(shown, ITEM_EFFECT_TYPE.DEXTERITY), view.attributeMaps[1].data.valueLabel.text);
			// The head scale is checked only against a range, since it differs from hero to hero.
			Assert.InRange(shown.getHeroData().Appearance.HeadScale, 1.15f, 1.3f);
		}

		/// <summary>The hero overview, with the tab of this name tapped.</summary>
		static GameObject OpenOverviewTab(string tab)
		{
			// Opens the overview, waits a frame so its tabs exist, clicks the named child under
			// Tabs, and waits one more frame for the tab's content.
			GameObject overview = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.HERO_OVERVIEW_DIALOG, null);
			Engine.Run(1);
			overview.transform.Find("Tabs/" + tab).gameObject.SendMessage("OnClick");
			Engine.Run(1);
			return overview;
		}

		/// <summary>Whether the row shows the state's mark and no other.</summary>
		static bool Shows(HeroTraitRef row, string state)
		{
			// True only when the named mark is active and the other two are inactive. A state
			// outside these three is true only if all marks are off.
			return new[] { "Active", "Ready", "Locked" }.All(mark => row.transform.Find(mark).gameObject.activeSelf == (mark == state));
		}

		[Fact]
		public void AHeroUnlocksATraitForGoldOnceItReachesTheLevelOfItsPool()
		{
			ObjectManagerHub hub = StartGame();
			// A village camera, with its colour effect, is put into the scene before the overview
			// opens.
			GameObject camera = new GameObject("VillageCamera");
			camera.AddComponent<AmplifyColorEffect>();
			camera.AddComponent<VillageCamera>();
			Hero hero = hub.HeroManager.GetActiveHero();
			HeroTraitViewModel traits = OpenOverviewTab("Badges").GetComponentInChildren<HeroTraitViewModel>();
			HeroTraitRef first = traits.traitRefs[0];
			HeroTraitRef second = traits.traitRefs[1];
			Assert.Equal(2, traits.traitRefs.FindAll(r => r.gameObject.activeSelf).Count);
			Assert.True(Shows(first, "Locked"));
			// A locked trait's entry shows the level that unlocks it, and no unlock button.
			Assert.True(first.levelNumber.gameObject.activeInHierarchy);
			Assert.False(first.trainingButton.gameObject.activeInHierarchy);
			Assert.Equal(TextUtil.FormatInteger(2), first.levelNumber.text);

			// 100 XP brings the hero to the first trait's unlock level, 2. SelectHero then
			// refreshes the rows, turning the first to Ready while the second stays Locked.
			hero.getHeroData().GainXP(100);
			hub.HeroManager.SelectHero(hero.GetID());
			Assert.True(Shows(first, "Ready"));
			Assert.True(Shows(second, "Locked"));
			// Gold is set on the server and added on the client separately, since the client does
			// not reload its currencies in between.
			Ask("inventory/set", "{ '0': 150 }");
			hub.InventoryManager.GetCurrencies().ModifyCurrency((int)CURRENCY_IDs.GOLD, 150);

			// Only the ready trait's entry offers its unlock.
			Assert.True(first.trainingButton.gameObject.activeInHierarchy);
			Assert.False(second.trainingButton.gameObject.activeInHierarchy);
			first.trainingButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);

			// The rows are read again from traitRefs after the unlock refresh.
			Assert.True(Shows(traits.traitRefs[0], "Active"));
			// The trained trait's entry shows no level, the still locked one's its own.
			Assert.False(traits.traitRefs[0].levelNumber.gameObject.activeInHierarchy);
			Assert.False(traits.traitRefs[0].trainingButton.gameObject.activeInHierarchy);
			Assert.True(second.level.gameObject.activeInHierarchy);
			Assert.Equal(1, (int)hero.GetQuality());
			// The unlock costs 100 gold, so 150 leaves 50 on both sides, and the server marks the
			// first trait unlocked.
			Assert.Equal(50, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(50, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
			Assert.True(Ask("getHeroList", null)["owned"].First(h => h.Value<int>("id") == hero.GetID())["traits"][0].Value<bool>("unlocked"));
		}

		/// <summary>The family tree dialog opened by its trigger, the player holding the souls.</summary>
		static GameObject OpenFamilyTree(ObjectManagerHub hub, int souls)
		{
			// Souls, currency key 1, are seeded on both server and client as gold is elsewhere;
			// the dialog is then opened the way its trigger opens it.
			Ask("inventory/set", "{ '1': " + souls + " }");
			hub.InventoryManager.GetCurrencies().ModifyCurrency((int)CURRENCY_IDs.SOULS, souls);
			UIManagement.UIDialogTrigger trigger = new GameObject("FamilyTree").AddComponent<UIManagement.UIDialogTrigger>();
			GameObject dialog = trigger.ShowDialog(DIALOG_TYPE.FAMILYTREE_DIALOG, trigger.gameObject);
			Engine.Run(1);
			return dialog;
		}

		/// <summary>
		/// Each upgrade of the first path costs half again as much as the last: 100, then 150, then
		/// 225. With 300 souls that leaves 200, then 50, which cannot pay 225, so the button turns
		/// disabled.
		/// </summary>
		[Fact]
		public void AFamilyTreePathIsUpgradedForSoulsUntilTheyRunShort()
		{
			ObjectManagerHub hub = StartGame();
			GameObject dialog = OpenFamilyTree(hub, 300);
			Village.UI.VisualTraitPath path = dialog.GetComponent<Village.UI.FamilyTreeViewModel>().visualTraitPath;
			UILabel price = path.upgradeButton.GetComponentInChildren<CurrencyRef>().amount;
			SpecialTraitReference special = dialog.GetComponentInChildren<SpecialTraitReference>();
			Assert.Equal(TextUtil.FormatInteger(100), price.text);
			Assert.False(special.IsUnlocked());
			// The strength before any upgrade, compared below after two upgrades and after a
			// restart.
			int strength = hub.HeroManager.GetActiveHero().TotalStrength;

			path.upgradeButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);

			Assert.Equal(1, hub.FamilyTree.FindFirstPathById(1).GetUpgradesSpent());
			Assert.Equal(200, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SOULS));
			Assert.Equal(200, Ask("inventory/get", null)["currencies"][1].Value<int>("amount"));
			Assert.Equal(TextUtil.FormatInteger(150), price.text);
			// Entry1's fill shows the single spent upgrade; Entry2 stays empty until the next one.
			Assert.True(path.entryParent.transform.Find("Entry1/Fill").gameObject.activeSelf);
			Assert.False(path.entryParent.transform.Find("Entry2/Fill").gameObject.activeSelf);

			path.upgradeButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);
			Assert.Equal(TextUtil.FormatInteger(225), price.text);
			Assert.False(path.upgradeButton.isEnabled);
			Assert.Equal(2, Ask("getFamilyTree", null)["paths"][0].Value<int>("upgrades_spent"));
			// Each upgrade of the strength path gives the heroes its point, the active one among them, and the server keeps it.
			Assert.Contains(hub.HeroManager.GetActiveHero(), hub.HeroManager.GetAliveHeroes());
			Assert.Equal(strength + 2, hub.HeroManager.GetActiveHero().TotalStrength);
			// The restarted client reads the +2 from the server, so the upgrades were stored
			// there, not only applied locally.
			Assert.Equal(strength + 2, RestartGame().HeroManager.GetActiveHero().TotalStrength);
		}

		/// <summary>
		/// Five upgrades fill the strength path; the panel then hides its upgrade button, shows
		/// Full and the special trait, and offers the unlock, which sets the trait's icon.
		/// </summary>
		[Fact]
		public void AFamilyTreePathsPanelSwapsItsUpgradeForTheUnlockOfTheSpecialTraitItsUpgradesEarn()
		{
			ObjectManagerHub hub = StartGame();
			// 2000 souls pay for all five upgrades, so the loop is not cut short by cost.
			GameObject dialog = OpenFamilyTree(hub, 2000);
			Village.UI.TraitReference panel = dialog.GetComponent<Village.UI.FamilyTreeViewModel>().traitReference;
			Assert.Equal(Village.UI.TraitReference.State.Normal, panel.state);
			Assert.False(panel.unlockButton.gameObject.activeSelf);

			// The strength path's special trait needs five upgrades.
			for (int i = 0; i < 5; i++)
			{
				Assert.True(panel.upgradeButton.gameObject.activeSelf);
				panel.upgradeButton.gameObject.SendMessage("OnClick");
				Engine.Run(1);
			}
			Assert.Equal(5, hub.FamilyTree.FindFirstPathById(1).GetUpgradesSpent());
			Assert.Equal(Village.UI.TraitReference.State.Full, panel.state);
			Assert.Equal("Full", panel.upgradeValueLabel.text);
			Assert.True(!panel.upgradeButton.gameObject.activeSelf && panel.unlockButton.gameObject.activeSelf);
			Assert.True(panel.specialTraitFull.activeSelf && panel.entryParent.transform.Find("Entry5/Fill").gameObject.activeSelf);

			panel.unlockButton.gameObject.SendMessage("OnClick");
			// The icon changes within the click itself, without an extra frame.
			Assert.Equal("special_mighty", panel.specialTraitIcon.spriteName);
		}

		/// <summary>TRAINING_DIALOG's two lines for no partner.</summary>
		static UILabel[] NoPartnerLines(GameObject dialog)
		{
			// Passing true includes labels on inactive objects, so both lines are found while they
			// are hidden too.
			return dialog.GetComponentsInChildren<UILabel>(true).Where(l => l.text == "No training partner yet." || l.text == "Come back later to find one.").ToArray();
		}

		/// <summary>
		/// A second DummyServer user named Bea provides inn partners. The active hero trains with
		/// the partner holding a trait, learns it and reaches level 2, then trains once more to
		/// level 3. After that the inn lists no partner and shows its two lines for none.
		/// </summary>
		[Fact]
		public void AHeroTrainsWithAPartnerFromTheInnAndLearnsItsTrait()
		{
			// The active hero has no item trait, which its next levels are taught.
			UnityEngine.Random.InitState(1);
			VillageTests.EnterVillage();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			UIDialogTrigger inn = VillageTests.AddBuilding("inn", Village.Buildings.BUILDING_IDs.NONE, DIALOG_TYPE.TRAINING_DIALOG);
			// Fixed random seeds make the partners and their traits the same on every run.
			UnityEngine.Random.seed = 11;
			DummyServer partnerServer = new DummyServer();
			partnerServer.SetUserId("partner");
			partnerServer.SendRequest("setplayername/add", new JObject { { "userName", "Bea" } }, null);
			partnerServer.SendRequest("getHeroList", null, null);
			// Saving the partner server's handlers stores Bea's player and heroes where the main
			// server's partner list finds them; she is the first row below.
			partnerServer.SaveAllHandlers();
			Hero hero = hub.HeroManager.GetActiveHero();
			// The teacher is the first listed partner with any trait, and its first trait is the
			// one expected to be taught.
			JToken teacher = Ask("get_training_partner_list", "{ hero_id: " + hero.GetID() + " }")["inn_bootlegs"].First(p => p["traits"].Any());
			int trait = teacher["traits"][0].Value<int>();

			// The back button closes it and the camera zooms back, so the inn opens it again.
			inn.SendMessage("OnClick");
			Engine.RunFor(10f);
			hub.DialogManager.HandleBackButton();
			Engine.RunFor(10f);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.TRAINING_DIALOG));
			Assert.Equal(Vector3.zero, VillageTests.camera.transform.position);
			inn.SendMessage("OnClick");
			Engine.RunFor(10f);
			GameObject dialog = hub.DialogManager.GetDialog(DIALOG_TYPE.TRAINING_DIALOG);
			Village.UI.TrainingUI.TrainingViewModel training = dialog.GetComponent<Village.UI.TrainingUI.TrainingViewModel>();
			Common.UI.NGUI.List.ListEntry[] rows = training.partnerList.grid.GetComponentsInChildren<Common.UI.NGUI.List.ListEntry>();
			Assert.Equal(7, rows.Length);
			// The lines for no partner show only while none is listed.
			UILabel[] noPartnerLines = NoPartnerLines(dialog);
			Assert.Equal(2, noPartnerLines.Length);
			Assert.DoesNotContain(noPartnerLines, l => l.gameObject.activeInHierarchy);
			Assert.Equal("Bea", rows[0].GetComponentInChildren<UILabel>().text);
			// Rows carry an id of the partner hero's id followed by "|partner", which is how the
			// teacher's row is found.
			rows.First(r => r.GetMetaData("id") == teacher["hero_data"].Value<int>("id") + "|partner").GetComponent<Common.UI.Elements.SelectedUIElement>().Trigger();
			Assert.True(training.traitRefs[0].HasActiveTrait());
			Assert.Equal(TraitUtil.DescriptionForHeroTrait(2, trait), training.traitRefs[0].skillDescription.text);

			// Confirm is pressed with only the partner chosen and again after the trait row is
			// selected; one frame later the training has gone through once.
			training.confirmButton.gameObject.SendMessage("OnClick");
			training.traitRefs[0].GetComponent<Common.UI.Elements.SelectedUIElement>().Trigger();
			training.confirmButton.gameObject.SendMessage("OnClick");
			// While the training request runs, the partners are still listed.
			Assert.DoesNotContain(noPartnerLines, l => l.gameObject.activeInHierarchy);
			Engine.Run(1);

			Assert.Equal(2, hero.GetLevel());
			Assert.Contains(hero.getHeroData().traits, t => t.unlocked);
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.AQUIRED_HERO_POPUP));
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.TRAINING_DIALOG));
			Assert.Equal(2, Ask("getHeroList", null)["owned"].First(h => h.Value<int>("id") == hero.GetID()).Value<int>("level"));
			// Once learnt, the trait is taught no more.
			Assert.Single(hero.getHeroData().traits, t => t.unlocked);
			// No partner offers a trait any more, since the only one taught is now learnt.
			Assert.DoesNotContain(Ask("get_training_partner_list", "{ hero_id: " + hero.GetID() + " }")["inn_bootlegs"], p => p["traits"].Any());
			// Its popup closed, the camera is back, so the inn can open training again.
			hub.DialogManager.HandleBackButton();
			Engine.RunFor(10f);
			Assert.Equal(Vector3.zero, VillageTests.camera.transform.position);

			// Trained again, to the levels table's last level, the hero is offered no partner.
			inn.SendMessage("OnClick");
			Engine.RunFor(10f);
			training = hub.DialogManager.GetDialog(DIALOG_TYPE.TRAINING_DIALOG).GetComponent<Village.UI.TrainingUI.TrainingViewModel>();
			// The second training takes the first listed partner and reaches level 3; the dialog
			// opened after that lists no one.
			training.partnerList.grid.GetComponentsInChildren<Common.UI.NGUI.List.ListEntry>()[0].GetComponent<Common.UI.Elements.SelectedUIElement>().Trigger();
			training.confirmButton.gameObject.SendMessage("OnClick");
			training.traitRefs[0].GetComponent<Common.UI.Elements.SelectedUIElement>().Trigger();
			training.confirmButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);
			Assert.Equal(3, hero.GetLevel());
			hub.DialogManager.HandleBackButton();
			Engine.RunFor(10f);
			inn.SendMessage("OnClick");
			Engine.RunFor(10f);
			dialog = hub.DialogManager.GetDialog(DIALOG_TYPE.TRAINING_DIALOG);
			Assert.Empty(dialog.GetComponent<Village.UI.TrainingUI.TrainingViewModel>().partnerList.grid.GetComponentsInChildren<Common.UI.NGUI.List.ListEntry>());
			noPartnerLines = NoPartnerLines(dialog);
			Assert.Equal(2, noPartnerLines.Length);
			Assert.All(noPartnerLines, l => Assert.True(l.gameObject.activeInHierarchy));
		}

		/// <summary>
		/// Assigns skill 1 to the second skill slot through the overview's Skills tab. Putting the
		/// same skill in the first slot is refused, and closing the overview stores the slot as
		/// build.active2 on the client and the server.
		/// </summary>
		[Fact]
		public void ASkillChosenForASlotOfTheOverviewBecomesTheHerosBuildWhenItCloses()
		{
			ObjectManagerHub hub = StartGame();
			Hero hero = hub.HeroManager.GetActiveHero();
			GameObject overview = OpenOverviewTab("Skills");
			BuildOverviewViewModel build = overview.GetComponentInChildren<BuildOverviewViewModel>();
			Assert.Equal(2, build.skillReceivers[0].GetSkill().GetId());
			Assert.Equal(8, build.skillReceivers[1].GetSkill().GetId());

			build.skillReceivers[1].TriggerSelected();
			SkillReference[] listed = build.allSkills.GetComponentsInChildren<SkillReference>().Where(r => r.GetSkill() != null).ToArray();
			// Skill 4 is absent from the list the slot offers.
			Assert.DoesNotContain(4, listed.Select(r => r.GetSkill().GetId()));
			SkillReference strike = listed.First(r => r.GetSkill().GetId() == 1);
			Assert.False(strike.checkBox.activeSelf);
			strike.TriggerSelected();
			build.equipButton.gameObject.SendMessage("OnClick");
			Assert.Equal(1, build.skillReceivers[1].GetSkill().GetId());

			build.skillReceivers[0].TriggerSelected();
			// The check mark shows that strike already sits in another slot; picking it for the
			// first slot hides the equip button, so one skill cannot fill two slots.
			Assert.True(strike.checkBox.activeSelf);
			strike.TriggerSelected();
			Assert.False(build.equipButton.gameObject.activeSelf);

			overview.GetComponent<HeroOverviewViewModel>().closeButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);

			Assert.Equal(1, hero.getHeroData().build.active2);
			Assert.Equal(1, Ask("getHeroList", null)["owned"].First(h => h.Value<int>("id") == hero.GetID())["build"].Value<int>("active2"));
		}

		[Fact]
		public void ABookDroppedOnItsLockedSkillInTheLibraryOpensTheSkill()
		{
			ObjectManagerHub hub = StartGame();
			// The skill book, item 340, is put on the server and loaded by the restart; skill 4
			// starts at level 0.
			Ask("item/update", "{ inventory: [ { itemId: 340, quantity: 1, itemGuid: '' } ] }");
			hub = RestartGame();
			Assert.Equal(0, hub.SkillManager.Get(4).level);
			Common.Item.SkillbookItem book = (Common.Item.SkillbookItem)hub.Static.ItemFactory.GetInstance(340);
			// The library opens with the book as its data, showing skill 4's card locked with one
			// book back visible.
			GameObject library = hub.DialogManager.ShowDialog<Village.UI.LibraryUI.LibraryData, Common.Item.SkillbookItem>(DIALOG_TYPE.LIBRARY_DIALOG, book, null);
			Engine.Run(1);
			Village.UI.LibraryUI.LibrarySkillReferenceWithBooks card = library.GetComponentInChildren<Village.UI.LibraryUI.LibrarySkillReferenceWithBooks>();
			Assert.Equal(4, card.GetSkill().GetId());
			Assert.True(card.lockedState[0].activeSelf);
			Assert.Equal(1, card.bookBacks.FindAll(b => b.gameObject.activeSelf).Count);

			// Drag start, a drag over the hovered card, and drag end reproduce a drop of the book
			// on that card.
			GameObject dragged = library.transform.Find("Book").gameObject;
			dragged.SendMessage("OnDragStart");
			UICamera.hoveredObject = card.gameObject;
			dragged.SendMessage("OnDrag", Vector2.one);
			dragged.SendMessage("OnDragEnd");
			Engine.Run(1);

			Assert.True(card.IsUnlocked());
			Assert.True(card.unlockedState[0].activeSelf);
			Assert.Equal(0, hub.InventoryManager.GetInventory().GetItemCount(340));
			Assert.Equal(1, Ask("get_skill", "{}")["list"].First(s => s.Value<int>("id") == 4).Value<int>("level"));
			// Once unlocked, a further unlock attempt returns false.
			Assert.False(card.TryToUnlock());
		}

		/// <summary>
		/// The village HUD's mail counter equals the client's message count. Mail and highscores
		/// are shown and the event button is hidden, and the chest badge follows the timed chest's
		/// availability.
		/// </summary>
		[Fact]
		public void TheHeroHudOfTheVillageCountsTheMailAndOpensTheMailboxAndTheHighscores()
		{
			ObjectManagerHub hub = StartGame();
			new GameObject("Village").AddComponent<VillageController>();
			Engine.Run(1);
			HeroViewModel hud = hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>();

			Assert.Equal(TextUtil.FormatInteger(hub.MessageManager.GetMessages().Count), hud.mailCount.text);
			Assert.True(hud.mailButton.transform.parent.gameObject.activeSelf);
			Assert.True(hud.highscoreButton.transform.parent.gameObject.activeSelf);
			Assert.False(hud.eventButton.transform.parent.gameObject.activeSelf);
			Assert.Equal(hub.TimedChestManager.IsActiveChestAvailable(), hud.chestBadge.gameObject.activeSelf);

			hud.mailButton.gameObject.SendMessage("OnClick");
			// The mailbox opens within the click, while the highscore dialog is checked only after
			// a frame has run.
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.MESSAGES));
			hud.highscoreButton.gameObject.SendMessage("OnClick");
			Engine.Run(1);
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HIGHSCORE_DIALOG));
		}
	}
}
