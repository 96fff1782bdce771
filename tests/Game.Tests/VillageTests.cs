/*
 * Xunit tests that drive the village scene through the game's own scripts, buttons and server
 * commands, checking both the client's managers and the server's answers. EnterVillage logs in,
 * loads the village level and builds the scene's objects by hand, storing the VillageCamera in a
 * static field. AddBuilding reads that field to hang each building's camera position and trigger
 * under it, so it must run after a visit. Ask and GiveItems go through the game server, running
 * the engine so the replies land. Each test taps a trigger, waits for the camera with
 * Engine.RunFor, presses dialog buttons and then compares UI labels, manager state and server
 * replies.
 */
using System.Collections.Generic;
using Common.Item;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;
using UIManagement;
using UnityEngine;
using Village;
using Village.Buildings;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The village scene: its scripts are created as the scene would create them, after the login
	/// has brought the player's state in; the jobs run through the game's classes and buttons.
	/// </summary>
	public class VillageTests
	{
		/// <summary>
		/// Set by each VisitVillage and read by AddBuilding and the camera assertions; a later
		/// visit replaces it, so triggers added before a re-entry hang under the old camera's
		/// objects.
		/// </summary>
		internal static VillageCamera camera;

		/// <summary>The village's scene after the login (a new player unless newPlayer is false; afterLogin, if any, runs once logged in).</summary>
		internal static void EnterVillage(bool newPlayer = true, System.Action afterLogin = null)
		{
			// The login comes first so the player's state is in place before the village scripts
			// are created.
			WorldMapScene.Login(newPlayer);
			VisitVillage(afterLogin);
		}

		/// <summary>The village's scene loaded in the session (afterLogin, if any, runs before its scripts come).</summary>
		internal static void VisitVillage(System.Action afterLogin = null)
		{
			// afterLogin is a hook between loading the level and creating the scene's scripts
			// below.
			Application.LoadLevel(ObjectManagerHub.VillageScene);
			if (afterLogin != null)
			{
				afterLogin();
			}

			GameObject heroes = new GameObject("HeroSelection");
			// The object is inactive while the component is added, so Unity defers its Awake until
			// SetActive(true), by which time stageMapping and stages hold empty values rather than
			// nulls.
			heroes.SetActive(false);
			HeroSelection selection = heroes.AddComponent<HeroSelection>();
			selection.stageMapping = new List<HeroSelection.StageMapping>();
			selection.stages = new HeroStage[0];
			heroes.SetActive(true);

			GameObject positions = new GameObject("CameraPositions");
			// An existing "townhall" entry among the camera positions; AddBuilding appends more
			// children here, named after their building.
			new GameObject("townhall").transform.parent = positions.transform;
			GameObject triggers = new GameObject("VillageTriggers");

			GameObject cameraObject = new GameObject("VillageCamera");
			// The colour effect and the Light child are in place before the VillageCamera
			// component is added to the same object.
			cameraObject.AddComponent<AmplifyColorEffect>();
			new GameObject("Light").AddComponent<Light>().transform.parent = cameraObject.transform;
			camera = cameraObject.AddComponent<VillageCamera>();
			camera.heroSelection = selection;
			camera.cameraPositions = positions;
			camera.villageTriggers = triggers;
			camera.boxColliderToDisableOnZoom = new List<Collider>();
			// A straight 0-to-1 curve, so the camera's moves progress evenly over their time.
			camera.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

			// The controller comes last, once the camera and hero selection exist; the three
			// frames let the new scripts start.
			new GameObject("VillageController").AddComponent<VillageController>();
			Engine.Run(3);
		}

		/// <summary>A new player past the intro dungeon, whose end withdrew a hero: the server offers the first recruit.</summary>
		internal static void PassIntro()
		{
			// A full restart: the engine is reset and PlayerPrefs are wiped so the first scene
			// starts as a new player.
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			// Withdraws the alive hero at index 1, so at least two heroes must be alive after the
			// ten frames.
			Ask("withdrawHero", "{ id: " + ObjectManagerHub.Instance.HeroManager.GetAliveHeroes()[1].GetID() + " }");
		}

		/// <summary>Sends the command as the game does and returns its answer.</summary>
		internal static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			// The same callback serves success and error, so answer holds whichever message
			// arrives; it stays null if none comes within the frame.
			GameServer.Send(command, JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		/// <summary>Gives the player the items on the game server and brings them to the backpack.</summary>
		internal static void GiveItems(params int[] itemIdsAndCounts)
		{
			// Arguments come in id/count pairs: GiveItems(500, 1, 320, 1) adds one of item 500 and
			// one of 320; an odd count of arguments fails at i + 1.
			for (int i = 0; i < itemIdsAndCounts.Length; i += 2)
			{
				// Items go straight into the server's item handler; the client learns of them only
				// through the "item/all" request below.
				Server.DServer.RequestHandler.Server.GetHandler<Server.DServer.ItemHandler>().Add(itemIdsAndCounts[i], itemIdsAndCounts[i + 1]);
			}
			// The reply is handed to SetItems, replacing the client's items with the server's
			// list.
			GameServer.Send("item/all", null, ObjectManagerHub.Instance.InventoryManager.SetItems);
			Engine.Run(1);
		}

		/// <summary>Taps the slot of the grid that shows an item of the id.</summary>
		static void ClickItem(Component grid, int itemId)
		{
			// Empty slots are skipped by the null check; the first slot holding the id is tapped
			// and the search ends.
			foreach (Common.UI.Dialogs.GameInventoryItem slot in grid.GetComponentsInChildren<Common.UI.Dialogs.GameInventoryItem>())
			{
				if (slot.GetItem() != null && slot.GetItem().dataId == itemId)
				{
					Click(slot);
					return;
				}
			}
			Assert.Fail("no item " + itemId);
		}

		/// <summary>Taps the building, waits for the camera, and taps the overview's button.</summary>
		internal static GameObject OpenFromOverview(UIDialogTrigger trigger, int button, DIALOG_TYPE dialog)
		{
			// Ten seconds cover the camera's zoom, after which the overview dialog's buttons are
			// live.
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			// In these tests button 0 opens the building's own screen (crafting, vault, alchemy)
			// and button 1 its upgrade screen.
			Click(ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG).GetComponent<Village.UI.BuildingOverviewController>().buttons[button]);
			// Returns the dialog's object without checking that it opened.
			return ObjectManagerHub.Instance.DialogManager.GetDialog(dialog);
		}

		/// <summary>Closes the building's screens; the camera zooms back out.</summary>
		internal static void LeaveBuilding()
		{
			// The upgrade screen is closed before the overview, whose OnClose starts the zoom back
			// out that the ten seconds wait for.
			ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.UPGRADE_DIALOG);
			ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG).GetComponent<Village.UI.BuildingOverviewController>().OnClose();
			Engine.RunFor(10f);
		}

		/// <summary>Taps the button and lets the frames run.</summary>
		static void Click(Component button)
		{
			button.SendMessage("OnClick");
			Engine.Run(3);
		}

		/// <summary>A building of the scene (or, for NONE, another tap target): its camera position and its trigger (of the type given).</summary>
		internal static UIDialogTrigger AddBuilding(string name, BUILDING_IDs id, DIALOG_TYPE dialog, System.Type triggerType = null)
		{
			// Every building's camera position is at (3, 0, 4), which the zoom test expects the
			// camera to reach.
			GameObject position = new GameObject(name);
			position.transform.parent = camera.cameraPositions.transform;
			position.transform.position = new Vector3(3, 0, 4);
			GameObject triggerObject = new GameObject(name);
			triggerObject.transform.parent = camera.villageTriggers.transform;
			// NONE gives a plain tap target, as for the chests and the stash: no overview data and
			// no VisualBuilding.
			if (id != BUILDING_IDs.NONE)
			{
				triggerObject.AddComponent<Village.UI.BuildingOverviewDataRef>();
				triggerObject.AddComponent<VisualBuilding>().buildingId = id;
			}
			// triggerType must derive from UIDialogTrigger, or the cast throws.
			UIDialogTrigger trigger = (UIDialogTrigger)triggerObject.AddComponent(triggerType ?? typeof(UIDialogTrigger));
			trigger.dialog = dialog;
			trigger.animate = true;
			trigger.dialogsToClose = new List<DIALOG_TYPE>();
			return trigger;
		}

		[Fact]
		public void EnteringTheVillageOpensItsHudAndTheVillageLevelIsTheKeeps()
		{
			EnterVillage();
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			Assert.NotNull(ui.GetDialog(DIALOG_TYPE.INFOMODE).GetComponent<Common.UI.Dialogs.InfoMode>());
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.HERO_HUD));
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.DEBUG_DIALOG));
			Assert.Equal(1, ObjectManagerHub.Instance.BuildingManager.VillageLevel());
		}

		[Fact]
		public void ATapOnABuildingZoomsToItAndOpensItsOverviewAndClosingItZoomsBack()
		{
			EnterVillage();
			// A drag across the village looks around: 20 px to the right turn the camera by half a
			// degree, and letting go turns it back.
			UICamera.currentTouch.pos = new Vector2(100, 100);
			UICamera.onPress(null, true);
			UICamera.currentTouch.pos = new Vector2(120, 100);
			UICamera.onDrag(null, new Vector2(20, 0));
			// Half a degree to the left reads as 359.5, since Euler angles wrap to 0–360.
			Assert.Equal(359.5f, camera.transform.rotation.eulerAngles.y, 3);
			UICamera.onDragEnd(null);
			UICamera.onPress(null, false);
			Assert.Equal(0f, camera.transform.rotation.eulerAngles.y, 3);

			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			UIDialogTrigger trigger = AddBuilding("weapon", BUILDING_IDs.WEAPON, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			// One frame lets the new building's scripts start before it is tapped.
			Engine.Frame();
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			Assert.Equal(new Vector3(3, 0, 4), camera.transform.position);
			// The camera's last animation state is named after the building's position object.
			Assert.Equal("weapon", VillageCamera.GetLastAnimationState());
			GameObject overview = ui.GetDialog(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Village.UI.BuildingOverviewController controller = overview.GetComponent<Village.UI.BuildingOverviewController>();
			Assert.Equal("Weapon Smith", controller.header.text);
			// The upgrade button (index 1) shows for the weapon smith; button 2 stays hidden.
			Assert.True(controller.buttons[1].gameObject.activeSelf);
			Assert.False(controller.buttons[2].gameObject.activeSelf);

			controller.OnClose();
			Engine.RunFor(10f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG));
			// Closing puts the camera back at the origin, and the trigger opens the overview
			// again.
			Assert.Equal(Vector3.zero, camera.transform.position);
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG));
		}
	
		[Fact]
		public void AnUpgradeWaitsForTheKeepLevelThenTheServerRaisesTheBuilding()
		{
			// The player's gold is on the server when the game starts.
			EnterVillage();
			// The 700 gold is set on the server, then the second entry, as a returning player,
			// loads it into the client's wallet.
			Ask("inventory/set", "{ '0': 700 }");
			EnterVillage(newPlayer: false);
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			BuildingManager buildings = ObjectManagerHub.Instance.BuildingManager;
			Currencies wallet = ObjectManagerHub.Instance.InventoryManager.GetCurrencies();
			UIDialogTrigger trigger = AddBuilding("weapon", BUILDING_IDs.WEAPON, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			Click(ui.GetDialog(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG).GetComponent<Village.UI.BuildingOverviewController>().buttons[1]);

			Village.UI.UpgradeViewModelNew upgrade = ui.GetDialog(DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>();
			Assert.Equal(1, upgrade.upgradeHeader.CurrentPage);
			Assert.True(upgrade.buttonBuy.gameObject.activeSelf);
			// Level 2 of the weapon smith costs 200 gold.
			Assert.Equal(Common.Util.TextUtil.FormatInteger(200), upgrade.labelButtonBuy.text);
			Assert.Equal("Upgrade to level " + Common.Util.TextUtil.FormatInteger(2), upgrade.labelUpgradeInfoHeader.text);
			// With the village still at level 1 the purchase is refused with a popup and the
			// building stays at level 1.
			Click(upgrade.buttonBuy);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
			Assert.Equal(1, (int)buildings.GetBuilding(BUILDING_IDs.WEAPON).GetCurrentLevel().level);
			ui.CloseDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			LeaveBuilding();

			UIDialogTrigger keep = AddBuilding("keep", BUILDING_IDs.KEEP, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Click(OpenFromOverview(keep, 1, DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>().buttonBuy);
			// Raising the keep raises the village level to 2 and costs 500: 700 - 500 = 200 left.
			Assert.Equal(2, buildings.VillageLevel());
			Assert.Equal(200, wallet.GetAmount(CURRENCY_IDs.GOLD));
			LeaveBuilding();

			upgrade = OpenFromOverview(trigger, 1, DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>();
			// Now the weapon smith's 200 gold upgrade goes through: 200 - 200 = 0 on both the
			// server and the wallet, and level 2 is its last.
			Click(upgrade.buttonBuy);
			Assert.Equal(2, (int)buildings.GetBuilding(BUILDING_IDs.WEAPON).GetCurrentLevel().level);
			Assert.True(upgrade.labelNoMoreUpgrades.gameObject.activeSelf);
			Assert.False(upgrade.buttonBuy.gameObject.activeSelf);
			JObject village = Ask("building/all", "{}");
			// The building list's entry at index 1 carries the weapon smith's new level.
			Assert.Equal(2, village["buildings"][1].Value<int>("level"));
			Assert.Equal(0, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
			Assert.Equal(0, wallet.GetAmount(CURRENCY_IDs.GOLD));
			LeaveBuilding();

			// With the gold spent, the armoury's upgrade is refused as the weapon's was.
			UIDialogTrigger armor = AddBuilding("armor", BUILDING_IDs.ARMOR, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Click(OpenFromOverview(armor, 1, DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>().buttonBuy);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
			Assert.Equal(1, (int)buildings.GetBuilding(BUILDING_IDs.ARMOR).GetCurrentLevel().level);
		}
	
		/// <summary>The game started again with the gold and 40 xp on the server, and the workshop's crafting opened by its building's button.</summary>
		static Village.UI.CraftingViewModel OpenWorkshop(int gold)
		{
			// The payload's key '0' is gold and '4' is the xp; re-entering as a returning player
			// makes the client take both from the server.
			Ask("inventory/set", "{ '0': " + gold + ", '4': 40 }");
			EnterVillage(newPlayer: false);
			UIDialogTrigger trigger = AddBuilding("weapon", BUILDING_IDs.WEAPON, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			// Button 0 of the weapon smith's overview opens the crafting screen; the two frames
			// let its recipe rows fill.
			Village.UI.CraftingViewModel crafting = OpenFromOverview(trigger, 0, DIALOG_TYPE.WEAPON_CRAFTING_DIALOG).GetComponent<Village.UI.CraftingViewModel>();
			Engine.Run(2);
			return crafting;
		}

		[Fact]
		public void CraftingAWeaponPaysTheTiersCostsAndPutsTheItemInTheBackpack()
		{
			EnterVillage();
			// Five of item 400 go to the backpack before the workshop opens with only 50 gold.
			GiveItems(400, 5);
			Village.UI.CraftingViewModel crafting = OpenWorkshop(50);

			Transform rows = crafting.recipeScrollView.transform;
			// The first row is the sword recipe, and every row is a weapon recipe.
			Assert.Equal("recipe_sword", rows.GetChild(0).GetComponent<Village.UI.RecipeReference>().GetRecipe().GetBlueprint().idString);
			foreach (Village.UI.RecipeReference row in rows.GetComponentsInChildren<Village.UI.RecipeReference>())
			{
				Assert.Equal(Village.Crafting.RECIPE_TYPE.WEAPON, row.GetRecipe().GetBlueprint().type);
			}
			Click(rows.GetChild(0));
			Assert.Equal(Village.UI.CraftingState.GearSelection, crafting.stateMachine.GetCurrentState());
			// Tapping a recipe moves to gear selection; its first tier costs 100 gold and needs 2
			// of the 5 items held.
			Assert.Equal("2", crafting.recipeLevelScrollView.transform.GetChild(1).GetComponent<Village.UI.RecipeLevelRef>().tierLabel.text);
			Assert.Equal(Common.Util.TextUtil.FormatInteger(100), crafting.priceLabel.text);
			Assert.Equal(Common.Util.TextUtil.FormatCapped(5, 2), crafting.ingredients[0].amountLabel.text);

			// Short of its gold, the craft gets the game's refusal and is not sent.
			Click(crafting.craftingButton);
			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
			// With 50 of the 100 gold the refusal popup opens and the screen falls back to recipe
			// selection.
			Assert.Equal(Village.UI.CraftingState.RecipeSelection, crafting.stateMachine.GetCurrentState());

			// With the gold on the server, the game started again crafts.
			crafting = OpenWorkshop(250);
			rows = crafting.recipeScrollView.transform;
			Click(rows.GetChild(0));
			Click(crafting.craftingButton);
			// Seven seconds let the crafting play out to its result state.
			Engine.RunFor(7f);
			Assert.Equal(Village.UI.CraftingState.Result, crafting.stateMachine.GetCurrentState());
			Assert.True(crafting.resultOverlay.activeSelf);
			Inventory backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			// One craft takes 2 of the 5 items and 100 of the 250 gold: 3 items and 150 gold
			// remain on both sides, and the workshop gains 10 xp.
			Assert.Equal(3, backpack.GetItemCount(400));
			Assert.Equal(3, Server.DServer.RequestHandler.Server.GetHandler<Server.DServer.ItemHandler>().Count(400));
			EquipableItem crafted = null;
			foreach (InventorySlot slot in backpack.slots)
			{
				// Keeps the first slot whose item is an EquipableItem; the as-cast gives null for
				// other items, so ?? keeps looking.
				crafted = crafted ?? ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(slot.itemKey) as EquipableItem;
			}
			Assert.Equal("recipe_sword", crafted.ItemRecipeBlueprint().idString);
			Assert.Equal(crafted.GetDisplayName(), crafting.attributesDisplay.itemName.text);
			Assert.Equal(150, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
			Assert.Equal(150, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(10, ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.WEAPON).GetExperience());

			// The workshop's xp is the server's too: the game started again has it.
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			Assert.Equal(10, ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.WEAPON).GetExperience());
		}

		[Fact]
		public void ACraftAgainAfterTheBackKeyFromTheResultPaysTheTiersGoldAsTheServerDoes()
		{
			EnterVillage();
			// Four items are enough for two crafts of the first tier at 2 each.
			GiveItems(400, 4);
			Village.UI.CraftingViewModel crafting = OpenWorkshop(470);
			// The UI root's gold meter shows the wallet.
			Common.UI.Elements.QuantityMeter gold = ObjectManagerHub.Instance.DialogManager.Quantities.gold;
			// The meter shows the plain number, as in "470" here.
			Assert.Equal("470", gold.label.text);
			Click(crafting.recipeScrollView.transform.GetChild(0));
			Click(crafting.craftingButton);
			Engine.RunFor(7f);

			// The back key leads from the result to the recipe's tiers, where the craft is pressed again.
			ObjectManagerHub.Instance.DialogManager.HandleBackButton();
			Engine.Run(2);
			Click(crafting.craftingButton);
			Engine.RunFor(7f);
			// Two crafts of the first tier, at 100 gold each.
			Assert.Equal(270, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
			Assert.Equal(270, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal("270", gold.label.text);

			// A tap on the meter opens its quantity's info, which the back key closes.
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			Click(gold);
			Game.UI.QuantityFacadeInfoUI info = ui.GetDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO).GetComponent<Game.UI.QuantityFacadeInfoUI>();
			Assert.Equal("Gold", info.titleLabel.text);
			// The info dialog's title and number follow the tapped meter.
			Assert.Equal(Common.Util.TextUtil.FormatInteger(270), info.numbersLabel.text);
			ui.HandleBackButton();
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.QUANTITY_FACADE_INFO));

			// The xp meter's info shows in its bar the player's 40 xp of the level's 100; its close closes it.
			Click(ui.Quantities.xp);
			Engine.RunFor(1f);
			info = ui.GetDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO).GetComponent<Game.UI.QuantityFacadeInfoUI>();
			Assert.True(info.clippedMeter.fill.enabled);
			// 40 of 100 xp fills 0.4 of the bar.
			Assert.Equal(0.4f, info.clippedMeter.fill.fillAmount);
			// The info's own Close child closes it as the back key did.
			Click(info.transform.Find("Close"));
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.QUANTITY_FACADE_INFO));
		}
	
		[Fact]
		public void TheFreeTimedChestOpensWhenItsTimeIsUpGivesItsRewardsAndStartsItsTimeAgain()
		{
			// A new player's free chest is ready at once.
			EnterVillage();
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			UIDialogTrigger trigger = AddBuilding("chests", BUILDING_IDs.NONE, DIALOG_TYPE.TIMED_CHEST_DIALOG);
			Engine.Frame();
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			Village.TimedChests.TimedChestViewModel chests = ui.GetDialog(DIALOG_TYPE.TIMED_CHEST_DIALOG).GetComponent<Village.TimedChests.TimedChestViewModel>();
			Assert.True(chests.freeChestDisplay.gameObject.activeSelf);
			Assert.False(chests.rewards.gameObject.activeSelf);
			Assert.Equal(Common.Util.LocaUtil.GetText("TIMED_CHEST_READY"), chests.freeChestDisplay.timeLabel.text);

			// The reward button opens the unlocking display; a free chest offers only the free
			// button.
			Click(chests.freeChestDisplay.rewardButton);
			Village.TimedChests.TimedChestUnlockingDisplay unlock = chests.unlockDisplay;
			Assert.True(chests.rewards.gameObject.activeSelf);
			Assert.True(unlock.freeButton.gameObject.activeSelf);
			Assert.False(unlock.premiumButton.gameObject.activeSelf);
			Click(unlock.freeButton);
			Engine.RunFor(1f);
			// After the free open the display is in its purchase state, with gold as the first
			// reward.
			Assert.Equal(Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.Purchase, unlock.purchaseState.GetCurrentState());
			Assert.True(unlock.rewards.transform.GetChild(0).GetComponent<Common.UI.Elements.GenericRewardDisplay>().genericAmount.text.Length > 0);
			Assert.Equal("Gold", unlock.rewards.transform.GetChild(0).GetComponent<Common.UI.Elements.GenericRewardDisplay>().genericName.text);

			// Each tap to continue moves one state on: Purchase to Rewards, then Rewards to Idle.
			Click(unlock.tapToContinue);
			Engine.RunFor(2f);
			Assert.Equal(Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.Rewards, unlock.purchaseState.GetCurrentState());
			Click(unlock.tapToContinue);
			Engine.RunFor(2f);
			Assert.Equal(Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.Idle, unlock.purchaseState.GetCurrentState());
			Assert.True(chests.freeChestDisplay.gameObject.activeSelf);
			// The chest's 100 gold reaches both wallet and server; the free chest then cannot be
			// upgraded and its timer reads 03:59.
			Assert.Equal(100, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(100, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
			Assert.False(ObjectManagerHub.Instance.TimedChestManager.GetChest(false).CanUpgrade());
			Assert.Equal("03 hours 59 minutes", chests.freeChestDisplay.timeLabel.text);

			// A second free open while the timer runs is refused with a popup, and the display
			// stays idle.
			Click(chests.freeChestDisplay.rewardButton);
			Click(unlock.freeButton);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
			Assert.Equal(Village.TimedChests.TimedChestUnlockingDisplay.PurchaseState.Idle, unlock.purchaseState.GetCurrentState());

			// The premium chest's button shows its price in skulls.
			ui.CloseDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			// With the popup closed, the back key leaves the unlocking display so the premium
			// chest can be tapped.
			ui.HandleBackButton();
			Click(chests.premiumChestDisplay.rewardButton);
			Assert.True(unlock.premiumButton.gameObject.activeSelf);
			// The premium chest costs 20 skulls, shown on its button.
			Assert.Equal(Common.Util.TextUtil.FormatInteger(20), unlock.premiumButton.GetComponentInChildren<CurrencyRef>().amount.text);
		}
	
		[Fact]
		public void TheStashMovesAnItemFromTheBackpackAndSellsOneAndTheServerKeepsBoth()
		{
			EnterVillage();
			GiveItems(400, 3);
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			UIDialogTrigger trigger = AddBuilding("stash", BUILDING_IDs.NONE, DIALOG_TYPE.STASH_DIALOG);
			trigger.SendMessage("OnClick");
			Engine.RunFor(10f);
			GameObject dialog = ui.GetDialog(DIALOG_TYPE.STASH_DIALOG);
			Village.UI.StashViewModel stash = dialog.GetComponent<Village.UI.StashViewModel>();
			Inventory backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			Inventory storage = ObjectManagerHub.Instance.InventoryManager.GetVillageStorage();

			// Tapping the backpack grid's first slot selects the item and shows its sale price of
			// 5 gold.
			Click(stash.rightInventory.InventoryGrid.transform.GetChild(0));
			Assert.True(stash.sellItemContainer.activeSelf);
			Assert.Equal("5", stash.sellItemButtonLabel.text);
			// The move button carries one of the three items into the village storage.
			Click(dialog.transform.Find("MoveButton"));
			Assert.Equal(2, backpack.GetItemCount(400));
			Assert.Equal(1, storage.GetItemCount(400));

			// The sell button is the label's parent; selling one item gives its 5 gold and leaves
			// 1 in the backpack.
			Click(stash.sellItemButtonLabel.transform.parent);
			Assert.Equal(1, backpack.GetItemCount(400));
			Assert.Equal(5, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));

			Click(dialog.transform.Find("BackButton"));
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.STASH_DIALOG));
			// The server's lists hold 1 item in the inventory and 1 in the stash, with the 5 gold.
			JObject items = Ask("item/all", "{}");
			Assert.Equal(1, items["inventory"][0].Value<int>("quantity"));
			Assert.Equal(1, items["stash"][0].Value<int>("quantity"));
			Assert.Equal(5, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
		}
	
		[Fact]
		public void TheCubeVaultConvertsTenCubeletsOfATierIntoOneOfTheNextForGold()
		{
			EnterVillage();
			// 100 gold on the server and 25 cubelets of tier 400 in the backpack.
			Ask("inventory/set", "{ '0': 100 }");
			GiveItems(400, 25);
			UIDialogTrigger trigger = AddBuilding("cube_vault", BUILDING_IDs.CUBE_VAULT, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Village.UI.CubeVaultViewModel vault = OpenFromOverview(trigger, 0, DIALOG_TYPE.CUBE_VAULT_DIALOG).GetComponent<Village.UI.CubeVaultViewModel>();
			Engine.RunFor(0.5f);
			Assert.Equal(Village.UI.CubeletReference.State.available, vault.left.GetState());
			// The lower tier is available and shows its count of 25.
			Assert.Equal(Common.Util.TextUtil.FormatInteger(25), vault.left.GetComponentInChildren<Village.UI.TierReference>().amount.text);

			// Three taps on button 1 set the conversion to +2 of the next tier.
			Click(vault.buttons[1]);
			Click(vault.buttons[1]);
			Click(vault.buttons[1]);
			Assert.True(vault.rightAmount.activeSelf);
			Assert.Equal("+" + Common.Util.TextUtil.FormatInteger(2), vault.rightAmountLabel.text);
			// Button 2 converts: 20 of the 25 cubelets become 2 of item 401, and the server's gold
			// falls from 100 to 50.
			Click(vault.buttons[2]);
			Inventory backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			Assert.Equal(5, backpack.GetItemCount(400));
			Assert.Equal(2, backpack.GetItemCount(401));
			Assert.Equal(50, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
		}
	
		[Fact]
		public void TheAlchemistUpgradesACraftedItemWithAnOrbThenSetsAGemIntoItsSocket()
		{
			EnterVillage();
			Ask("inventory/set", "{ '0': 1000 }");
			GiveItems(400, 2);
			// The server crafts an item from recipe 1 at level 0, taking two of the 400 items; the
			// orb 500 and gem 320 follow.
			Ask("Crafting/constructEquipableItem", "{ recipe_id: 1, level: 0 }");
			GiveItems(500, 1, 320, 1);
			// The client's wallet is set to 900, the gold the server holds after the craft, so
			// both sides agree before the orb's cost is checked.
			ObjectManagerHub.Instance.InventoryManager.GetCurrencies().SetAmount(CURRENCY_IDs.GOLD, 900);
			UIDialogTrigger trigger = AddBuilding("alchemy", BUILDING_IDs.ALCHEMY, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			Village.UI.AlchemyViewModel alchemy = OpenFromOverview(trigger, 0, DIALOG_TYPE.ALCHEMY_DIALOG).GetComponent<Village.UI.AlchemyViewModel>();
			Engine.Run(2);
			// The alchemist opens in orb mode.
			Assert.True(alchemy.orbMode.enabled);
			Assert.False(alchemy.gemMode.enabled);

			// The crafted item has data id 1 and becomes the screen's chosen equipable item.
			ClickItem(alchemy.inventoryView, 1);
			EquipableItem sword = alchemy.equipableItem;
			ClickItem(alchemy.orbsView, 500);
			// The orb's gold cost depends on the chosen item's crafted data, so the expected label
			// is computed from the orb's blueprint.
			int cost = ((Village.Alchemist.OrbDefinition)ObjectManagerHub.Instance.Static.OrbDefinitionInfo.GetBlueprint(500)).GetGoldCost(sword.GetCraftedData());
			Assert.Equal(Common.Util.TextUtil.FormatInteger(cost), alchemy.orbMode.costLabel.text);
			Click(alchemy.orbMode.upgradeButton);
			// The item is fetched again by UID to see the upgraded data, which gains strength 1
			// and one point of power.
			EquipableItem upgraded = (EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(sword.GetUID());
			Assert.Contains(upgraded.GetCraftedData().randomItemEffects, effect => effect.type == ITEM_EFFECT_TYPE.STRENGTH && effect.value == 1);
			Assert.Equal(sword.GetCraftedData().power + 1, upgraded.GetCraftedData().power);
			// The orb is used up, and its cost leaves the server and the wallet alike.
			Assert.Equal(0, ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(500));
			Assert.Equal(900 - cost, Ask("inventory/get", "{}")["currencies"][0].Value<int>("amount"));
			Assert.Equal(900 - cost, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));

			// The right arrow turns to gem mode, the second of two modes.
			Click(alchemy.modeSwitch.arrowRight.GetComponent<UIButton>());
			Assert.True(alchemy.gemMode.enabled);
			Assert.Equal("2/2", alchemy.modeSwitch.label.text);
			ClickItem(alchemy.orbsView, 320);
			Click(alchemy.gemMode.upgradeButton);
			// The gem 320 is now the item's only socketed gem.
			Assert.Equal(new[] { 320 }, ((EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(sword.GetUID())).GetGemIDs());
		}
	}
}
