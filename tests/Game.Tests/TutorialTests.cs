using Common.EventManagement;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Tutorial;
using UIManagement;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void DialogTriggerOfTheActiveStepSetsItsValueAndHandsOverToTheNextStep()
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			ObjectManagerHub hub = new GameObject("Hub").AddComponent<ObjectManagerHub>();
			TutorialManager tutorial = hub.TutorialManager;

			TutorialAction welcome = new GameObject("Welcome").AddComponent<TutorialAction>();
			welcome.key = ActionKey.VillageIntroLock;
			welcome.dialogTriggerActions = new[] { new TutorialAction.DialogTriggerAction {
				dialogType = DIALOG_TYPE.SET_USERNAME_DIALOG,
				eventType = DialogEventType.Destroyed,
				conditions = new[] { new TutorialCondition { valueType = TutorialValue.IntroTutorial, compareType = CompareType.Lower, value = 15 } },
				resultSets = new[] { new TutorialValueSet { valueType = TutorialValue.IntroTutorial, value = 15 } },
				resultActions = new[] { ActionKey.VillageHeroRecruitIntro },
				deactivateActions = new[] { ActionKey.VillageIntroLock } } };
			TutorialAction recruit = new GameObject("Recruit").AddComponent<TutorialAction>();
			recruit.key = ActionKey.VillageHeroRecruitIntro;
			Engine.Frame();

			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			Assert.False(welcome.IsActive);
			tutorial.SetActive(true);
			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			Assert.True(welcome.IsActive);

			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Spawned, DIALOG_TYPE.SET_USERNAME_DIALOG, null));
			Assert.True(welcome.IsActive);
			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Destroyed, DIALOG_TYPE.SET_USERNAME_DIALOG, null));

			Assert.False(welcome.IsActive);
			Assert.True(recruit.IsActive);
			Assert.Equal(15, tutorial.pTutorialValues.GetValue(TutorialValue.IntroTutorial));

			// The condition (below 15) no longer holds, so the trigger does nothing a second time.
			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Destroyed, DIALOG_TYPE.SET_USERNAME_DIALOG, null));
			Assert.True(welcome.IsActive);

			tutorial.SetActive(false);
			Assert.False(recruit.IsActive);
			Assert.Empty(tutorial.GetActiveKeys());
		}

		[Fact]
		public void AtStepTenTheVillageAsksForTheNameRefusesAnEmptyAndATakenOneThenLeadsToTheFirstDungeon()
		{
			// The tutorial dungeon is behind the player, its first recruit waiting in the hero room.
			VillageTests.PassIntro();
			VillageTests.EnterVillage(newPlayer: false, afterLogin: () => ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(TutorialValue.IntroTutorial, 10, true));
			GameObject scene = new GameObject("TutorialVillageControl");
			scene.SetActive(false);
			TutorialVillageControl control = scene.AddComponent<TutorialVillageControl>();
			control.villageCamera = VillageTests.camera;
			control.infoModeTween = scene.AddComponent<Village.InfoModeTween>();
			control.infoModeNodes = new TutorialVillageControl.InfoModeNodes();
			scene.SetActive(true);
			Engine.Run(1);
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			TutorialManager tutorial = hub.TutorialManager;
			UIManager ui = hub.DialogManager;
			SetUsernameUI dialog = ui.GetDialog(DIALOG_TYPE.SET_USERNAME_DIALOG).GetComponent<SetUsernameUI>();
			Assert.Same(VillageTests.camera, dialog.villageCamera);
			Assert.True(tutorial.IsKeyActive(ActionKey.VillageIntroLock));
			Engine.RunFor(0.5f);
			Assert.Equal(hub.HeroManager.GetActiveHero().GetName().ToUpper(), dialog.heroNameLabel.text);

			// A name typed into the tapped field and cleared is empty, too short: the bubble says so
			// at enter, and nothing is sent.
			string nickname = VillageTests.Ask("player/get_nickname", "{}").Value<string>("nickname");
			UICamera.selectedObject = dialog.userNameInput.gameObject;
			dialog.userNameInput.value = "Ra";
			dialog.userNameInput.value = string.Empty;
			Assert.Equal(string.Empty, dialog.userNameInput.label.text);
			Assert.False(dialog.confirmButton.isEnabled);
			Assert.False(tutorial.IsKeyActive(ActionKey.UsernameConfirm));
			dialog.userNameInput.Submit();
			Engine.Run(2);
			Assert.Equal(Common.Util.LocaUtil.GetText("texts.setUsernameTooShort"), dialog.speechBubble.label.text);
			Assert.Equal(nickname, VillageTests.Ask("player/get_nickname", "{}").Value<string>("nickname"));

			// Another player holds this name: the server refuses it.
			PlayerPrefs.SetString("name:ragnar.player", "another player");
			dialog.userNameInput.value = "Ragnar";
			Assert.True(tutorial.IsKeyActive(ActionKey.UsernameConfirm));
			Assert.Equal("Ragnar", dialog.familyNameLabel.text);
			dialog.confirmButton.SendMessage("OnClick");
			Engine.Run(3);
			Assert.Equal(Common.Util.LocaUtil.GetText("username already exists"), dialog.speechBubble.label.text);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.SET_USERNAME_DIALOG));

			dialog.userNameInput.value = "Sigurd";
			dialog.confirmButton.SendMessage("OnClick");
			Engine.Run(3);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.SET_USERNAME_DIALOG));
			Assert.Equal("Sigurd", hub.Player.GetUsername());
			Assert.Equal("Sigurd", VillageTests.Ask("player/get_nickname", "{}").Value<string>("nickname"));
			Assert.Equal(15, tutorial.pTutorialValues.GetValue(TutorialValue.IntroTutorial));
			Assert.Equal(15, new TutorialValues().GetValue(TutorialValue.IntroTutorial));
			// With heroes enough and the skills open, the next step leads to the first dungeon.
			Assert.False(tutorial.IsKeyActive(ActionKey.VillageIntroLock));
			Assert.True(tutorial.IsKeyActive(ActionKey.WorldmapDungeon1Dialogs));
			Engine.RunFor(1f);
			Assert.True(tutorial.IsKeyActive(ActionKey.WorldmapDungeon1ExitVillage));

			// After a restart the name is the server's, and the chat goes under it.
			VillageTests.EnterVillage(false);
			Assert.Equal("Sigurd", ObjectManagerHub.Instance.Player.GetUsername());
			Assert.Equal("Sigurd", ObjectManagerHub.Instance.SocketChatController.Address.ToString());
		}

		[Fact]
		public void OnTheWorldMapTheTutorialPointsAtItsDungeonAndWhenItIsSelectedAtItsEntry()
		{
			WorldMapScene.Login();
			TutorialManager tutorial = ObjectManagerHub.Instance.TutorialManager;
			tutorial.pTutorialValues.SetValue(TutorialValue.IntroTutorial, 50, true);
			WorldMap.WorldMapCamera map = WorldMapScene.Create();
			WorldMap.WorldMapArea area = Object.FindObjectOfType<WorldMap.WorldMapArea>();

			// The map's tutorial steps, as its scene holds them.
			GameObject steps = new GameObject("Tutorial");
			steps.SetActive(false);
			GameObject overview = new GameObject("Overview");
			overview.AddComponent<UIPanel>();
			TutorialDungeonSelectAction select = steps.AddComponent<TutorialDungeonSelectAction>();
			select.key = ActionKey.WorldmapDungeon1Select;
			select.worldmapCamera = map;
			select.window = overview;
			select.worldmapArea = area;
			select.dungeonIdString = "crypt";
			select.dungeonSelectedAction = ActionKey.WorldmapDungeon1Enter;
			select.hintPointerPrefab = new GameObject("AreaPointer");
			TutorialExitWorldmapAction exit = steps.AddComponent<TutorialExitWorldmapAction>();
			exit.key = ActionKey.WorldmapDungeon1Select;
			exit.worldmapCamera = map;
			exit.window = overview;
			exit.exitAction = ActionKey.WorldmapDungeon1ExitVillage;
			steps.AddComponent<TutorialWorldMapControl>();
			steps.SetActive(true);
			Engine.Run(2);

			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			Assert.True(select.IsActive);
			Assert.Equal(WorldMapTests.Node(1).transform.position, ui.GetDialog(DIALOG_TYPE.TUTORIAL_WORLDPOINTER).GetComponentInChildren<HintPointer>().transform.position);
			Assert.True(tutorial.IsKeyActive(ActionKey.WorldmapDungeon1ExitVillage));
			Assert.False(tutorial.IsKeyActive(ActionKey.WorldmapDungeon1Enter));

			// In the area with the crypt selected, the step points at its entry half a second later.
			WorldMapTests.OpenArea();
			Assert.Equal(WorldMap.WorldMapState.Area, map.GetState());
			Engine.RunFor(1f);
			Assert.True(tutorial.IsKeyActive(ActionKey.WorldmapDungeon1Enter));
			Assert.Equal(0f, overview.GetComponent<UIPanel>().alpha);

			// Past the world map's steps (159), the tutorial is over.
			tutorial.pTutorialValues.SetValue(TutorialValue.IntroTutorial, 159, true);
			WorldMapScene.Create().gameObject.AddComponent<TutorialWorldMapControl>();
			Assert.Equal(200, tutorial.pTutorialValues.GetValue(TutorialValue.IntroTutorial));
			Assert.False(tutorial.cIsActive);
		}

		[Fact]
		public void AFreezingStepPausesTheFloorUnderTheVignetteUntilItEndsAndTheHintsShowTheirTexts()
		{
			Game.Core.GameManager manager = FloorScene.Create();
			TutorialManager tutorial = ObjectManagerHub.Instance.TutorialManager;
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			TutorialAction freeze = new GameObject("Freeze").AddComponent<TutorialAction>();
			freeze.key = ActionKey.TutorialBlockAttack;
			freeze.freezeTime = true;
			freeze.lockControls = true;
			Engine.Frame();
			tutorial.SetActive(true);

			tutorial.AddActiveKey(ActionKey.TutorialBlockAttack);
			Assert.True(manager.GamePaused());
			Assert.True(tutorial.IsDialogPaused());
			Assert.NotNull(ui.GetDialog(DIALOG_TYPE.VIGNETTE).GetComponent<VignetteFade>());

			// The step ends: the vignette fades out, and the game goes on once it is gone.
			tutorial.RemoveActiveKey(ActionKey.TutorialBlockAttack);
			Assert.False(tutorial.IsDialogPaused());
			Engine.RunFor(1f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.VIGNETTE));
			Assert.False(manager.GamePaused());

			// The statement opens after its delay with its text, and fades out.
			HintStatementUI.TriggerDialog("hint_door", manager.gameObject, 0.5f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUTORIAL_STATEMENT));
			Engine.RunFor(1f);
			Assert.Equal(Common.Util.LocaUtil.GetText("hint_door"), ui.GetDialog(DIALOG_TYPE.TUTORIAL_STATEMENT).GetComponent<HintStatementUI>().label.text);
			HintStatementUI.FadeOutDialog();
			Engine.RunFor(1f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUTORIAL_STATEMENT));

			// An info shows once per player.
			Assert.True(TutorialInfoUI.Trigger("info_potion", manager.gameObject));
			Assert.Equal(Common.Util.LocaUtil.GetText("info_potion"), ui.GetDialog(DIALOG_TYPE.TUTORIAL_INFO).GetComponent<TutorialInfoUI>().titleLabel.text);
			ui.CloseDialog(DIALOG_TYPE.TUTORIAL_INFO);
			Assert.False(TutorialInfoUI.Trigger("info_potion", manager.gameObject));
		}

		[Fact]
		public void TheIntroDungeonsDropGivesItsLootAndItsEndLosesTheSupportHeroAndHandsOverToTheVillage()
		{
			Game.Core.GameManager manager = FloorScene.Create();
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			hub.pContent.SetValue(true);
			int heroes = hub.HeroManager.GetAliveHeroCount();

			// The dungeon's loot with a drop of gold, and its end: a trigger at the exit.
			GameObject loot = new GameObject("Loot");
			TutorialLootControl lootControl = loot.AddComponent<TutorialLootControl>();
			lootControl.totalGold = 40;
			GameObject dropObject = new GameObject("Drop");
			dropObject.transform.parent = loot.transform;
			TutorialDropBehaviour drop = dropObject.AddComponent<TutorialDropBehaviour>();
			drop.gold = 25;
			drop.souls = 5;
			drop.cubeletIds = new System.Collections.Generic.List<Common.Item.CUBELET_IDs> { Common.Item.CUBELET_IDs.CLOTH };
			drop.cubeletTierId = 1;
			drop.cubeletAmount = 2;
			drop.healthPotions = 1;
			TutorialDungeonCleanup cleanup = new GameObject("Exit").AddComponent<TutorialDungeonCleanup>();
			cleanup.lootControl = lootControl;
			cleanup.itemDropBehaviours = new[] { drop };
			Engine.Frame();
			Assert.Same(cleanup, SkipFloorFunctions.curTutCleanup);

			// Where the drops land, and so the order they are picked up in, is drawn from the seed.
			UnityEngine.Random.seed = 1;
			drop.ApplyState(Game.Gameplay.BehaviourState.ACTION);
			Game.Gameplay.GoldPickup gold = Object.FindObjectOfType<Game.Gameplay.GoldPickup>();
			Assert.Contains((int)Common.Item.CURRENCY_IDs.GOLD, lootControl.enabledCurrencies);
			Assert.True(Vector3.Distance(PlayerExtension.GetPlayerObject(manager).transform.position, gold.transform.position) < 3f);
			// A drop beyond the dungeon's total gives no more gold.
			Assert.False(lootControl.RegisterCurrencyDrop(Common.Item.CURRENCY_IDs.GOLD, 25));
			// The souls, the health potion and the cubelets drop beside it; all are picked up: the
			// currencies into the wallet, the potion and the cubelets into the backpack, each shown
			// in turn on the hero's inventory button.
			Assert.NotNull(Object.FindObjectOfType<Game.Gameplay.SoulsPickup>());
			Assert.NotNull(Object.FindObjectOfType<Game.Gameplay.CubeletPickup>());
			Engine.RunFor(4f);
			Assert.True(Object.FindObjectOfType<Game.Gameplay.Pickup>() == null);
			Assert.Equal(25, hub.InventoryManager.GetCurrencies().GetAmount(Common.Item.CURRENCY_IDs.GOLD));
			Assert.Equal(5, hub.InventoryManager.GetCurrencies().GetAmount(Common.Item.CURRENCY_IDs.SOULS));
			Assert.Equal(1, hub.InventoryManager.GetInventory().GetItemCount(0));
			Assert.Equal(2, hub.InventoryManager.GetCubeletAmount(Common.Item.CUBELET_IDs.CLOTH, 1));
			Common.UI.Dialogs.InventoryButton inventoryButton = hub.DialogManager.GetPosition(Common.UI.Elements.UIPositions.Positions.INVENTORY).GetComponent<Common.UI.Dialogs.InventoryButton>();
			Assert.Equal("[FFFFFF]Health Potion[-]", inventoryButton.itemLabel.text);

			// The support hero is lost; the server's answer brings the first recruit.
			Assert.False(hub.HeroManager.GetDrafting().HasHero());
			Common.Dungeon.DungeonInstance intro = hub.currentActivity.mDungeon;
			cleanup.ExecuteTrigger();
			Engine.Run(3);
			// The server holds what was picked up.
			Assert.Equal(25, MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies")[(int)Common.Item.CURRENCY_IDs.GOLD].Value<int>("amount"));
			Assert.Equal(5, MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies")[(int)Common.Item.CURRENCY_IDs.SOULS].Value<int>("amount"));
			Assert.Equal(1, FloorTests.OnServer(0));
			Assert.Equal(2, FloorTests.OnServer(Common.Item.InventoryManager.GetCubeletItemId(Common.Item.CUBELET_IDs.CLOTH, 1)));
			Assert.True(hub.TutorialManager.GetFlag(Flag.TutorialCleanupTriggered));
			Assert.Equal(heroes - 1, hub.HeroManager.GetAliveHeroCount());
			Assert.True(hub.HeroManager.GetDrafting().HasHero());
			Assert.Equal(1, hub.TutorialManager.pTutorialValues.GetValue(TutorialValue.TutorialDungeon));
			Assert.False(hub.pContent.GetValue());
			Assert.Equal(ObjectManagerHub.VillageScene, Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);

			// The crypt entered from the world map after the intro is a run of its own.
			WorldMapScene.Create();
			WorldMapTests.OpenArea().enterButton.SendMessage("OnClick");
			Assert.NotNull(hub.currentActivity.mDungeon);
			Assert.NotSame(intro, hub.currentActivity.mDungeon);
		}

		[Fact]
		public void TheIntroDungeonOpensWithItsMovieAndSpeechesThenTheChosenHeroTakesTheControlsIntoTheFirstFight()
		{
			TutorialDungeonControl control = null;
			Game.Core.GameManager manager = FloorScene.Create(() =>
			{
				// The intro floor's scene: its control with the cutscene's cameras and curtain, the
				// two heroes' spots and speeches, the intro's input lock, and an orc down the hall.
				GameObject scene = new GameObject("TutorialDungeonControl");
				scene.SetActive(false);
				control = scene.AddComponent<TutorialDungeonControl>();
				control.heroModel = Resources.Load<GameObject>("Prefabs/Player");
				control.billboards = new Game.FX.Billboard[0];
				control.curtainInit = Color.black;
				control.curtainClear = Color.clear;
				control.introCutscene = new GameObject("IntroCutscene");
				control.introCutscene.AddComponent<SpriteColorProxy>();
				control.introCutscene.AddComponent<Animation>().clip = new AnimationClip { name = "Intro", length = 3f };
				control.tweenCamera = new GameObject("TweenCamera");
				control.tweenCamera.AddComponent<Camera>();
				control.tweenCamera.AddComponent<AmplifyColorEffect>();
				control.tweenCamera.AddComponent<TweenTransform>().enabled = false;
				control.monsterCamera = new GameObject("MonsterCamera");
				control.monsterCamera.AddComponent<AmplifyColorEffect>();
				control.monsterCamera.SetActive(false);
				control.maleSpot = new GameObject("MaleSpot");
				control.maleSpot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				control.femaleSpot = new GameObject("FemaleSpot");
				control.turnLeftAnimation = control.turnRightAnimation = new AnimationClip { length = 1f };
				control.modelSwitchControl = scene.AddComponent<ModelSwitchControl>();
				control.modelSwitchControl.animatorController = new RuntimeAnimatorController();
				control.modelSwitchControl.startSpot = new GameObject("StartSpot");
				control.modelSwitchControl.startSpot.transform.position = FloorScene.SpawnPosition;
				control.tutorialIntroSpeeches = scene.AddComponent<TutorialIntroSpeeches>();
				for (int i = 0; i < 5; i++)
				{
					control.tutorialIntroSpeeches.speeches.Add(new TutorialIntroSpeeches.IntroSpeech());
				}
				control.orkMover = new GameObject("OrkMover");
				control.levelExit = new GameObject("Exit").transform;
				TutorialAction introLock = new GameObject("IntroLock").AddComponent<TutorialAction>();
				introLock.key = ActionKey.TutorialIntroLock;
				introLock.lockControls = true;
				Game.NPC.NPCSpawner orcSpawn = new GameObject("OrcSpawn").AddComponent<Game.NPC.NPCSpawner>();
				orcSpawn.transform.position = FloorScene.SpawnPosition + new Vector3(0f, 0f, 20f);
				orcSpawn.NPCToSpawn = "Orc";
				// The orc's moves are drawn from the seed (unseeded, it sometimes took longer than the wait below).
				UnityEngine.Random.seed = 3;
				scene.SetActive(true);
			});
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			UIManager ui = hub.DialogManager;
			TutorialManager tutorial = hub.TutorialManager;
			GameObject player = PlayerExtension.GetPlayerObject(manager);
			Common.Hero.Hero male = hub.HeroManager.GetAliveHeroes()[0];
			Common.Hero.Hero female = hub.HeroManager.GetAliveHeroes()[1];

			// Once the floor is loaded, the intro's movie plays behind the cleared curtain; the hero
			// and the combat HUD wait.
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.INTRO_DIALOG));
			Assert.Equal(Color.clear, ui.GetDialog(DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN).GetComponentInChildren<UISprite>(true).color);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.GAME_UI));
			Assert.False(player.activeSelf);

			// A tap ends the movie: the two heroes step forward under the speeches, to the
			// tutorial's music.
			ui.GetDialog(DIALOG_TYPE.INTRO_DIALOG).SendMessage("OnClick");
			Engine.Frame();
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.INTRO_DIALOG));
			TutorialSpeechUI speech = ui.GetDialog(DIALOG_TYPE.TUTORIAL_INTRO_SPEECH).GetComponent<TutorialSpeechUI>();
			Assert.True(control.maleSpot.activeSelf && control.femaleSpot.activeSelf);
			Assert.NotNull(hub.SFXM.GetActiveMusicSourceControl(Game.Audio.SoundEffectType.MusicTutorial));
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.TUT_CUTSCENE_UI));

			// Each tap goes on to the next speech; at the fourth the heroes turn to the player.
			GameObject maleModel = GameObject.Find(male.GetName());
			for (int i = 0; i < 3; i++)
			{
				speech.tapToContinue.SendMessage("OnClick");
			}
			Assert.Equal(250f, maleModel.transform.rotation.eulerAngles.y, 1);
			Engine.RunFor(1.5f);
			Assert.Equal(180f, maleModel.transform.rotation.eulerAngles.y, 1);
			Assert.True(maleModel.GetComponent<Animator>().GetBool("SetToMale"));

			// The intro's skip: the speeches close, the first hero is chosen and the other model
			// goes; the chosen hero stands at the start with the controls handed over.
			ui.GetDialog(DIALOG_TYPE.TUTORIAL_SKIP).GetComponentInChildren<Common.UI.NGUI.UIAdvancedButton>().SendMessage("OnClick");
			Engine.Frame();
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUTORIAL_INTRO_SPEECH));
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN));
			Assert.True(GameObject.Find(female.GetName()) == null && GameObject.Find(male.GetName()) == null);
			Assert.True(player.activeSelf);
			Assert.Equal(FloorScene.SpawnPosition, player.transform.position);
			Assert.False(tutorial.IsKeyActive(ActionKey.TutorialIntroLock));
			// The cutscene's screen fades out, and the combat HUD comes with the door's hint.
			Engine.RunFor(1f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUT_CUTSCENE_UI));
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.GAME_UI) && ui.IsDialogOpen(DIALOG_TYPE.HERO_HUD));
			Assert.Equal(Common.Util.LocaUtil.GetText(Loca.StringKeys.Tutorial_ClickEnterDoor), ui.GetDialog(DIALOG_TYPE.TUTORIAL_STATEMENT).GetComponent<HintStatementUI>().label.text);

			// The joystick walks the hero down the hall: the hint goes, and the orc engages.
			// A press on the screen's left half takes the stick at its place; the drag goes up.
			Game.UI.TouchJoystick joystick = manager.InputManager.GetTouchJoystick();
			UICamera.currentTouchID = 0;
			UICamera.currentTouch.pos = Vector2.zero;
			UICamera.onPress(null, true);
			Vector3 stick = UICamera.mainCamera.WorldToViewportPoint(joystick.transform.position);
			UICamera.currentTouch.pos = new Vector2(stick.x * Screen.width, stick.y * Screen.height + 100);
			UICamera.onDrag(null, Vector2.zero);
			Game.Core.NPCCombatController orc = GameObject.Find("Orc").GetComponent<Game.Core.NPCCombatController>();
			for (float end = Time.time + 5f; !orc.CurrentAttack.IsActive() && Time.time < end; Engine.Frame())
			{
			}
			UICamera.onPress(null, false);
			Assert.True(orc.CurrentAttack.IsActive());
			Assert.True(Vector3.Distance(FloorScene.SpawnPosition, player.transform.position) > control.joystickDiff);
			Engine.RunFor(1f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.TUTORIAL_STATEMENT));
		}
	}
}
