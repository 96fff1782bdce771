/*
 * Drives the item screens of a running game through Unity messages and the engine's frame loop,
 * checking the hero and inventory managers and what the DummyServer keeps across a restart. Each
 * test builds a player by writing slots, currencies and crafted recipes straight to the server
 * with Ask, then restarts so the client loads that state. It then opens the hero overview from the
 * village HUD and clicks, double-clicks or drags its cells. Widgets are found by transform path,
 * so renaming a child in a dialog breaks these tests. A later StartGame shows which changes
 * reached the server.
 */
using System.Linq;
using Common.EventManagement;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The item screens as the player reaches them: the hero overview from the HUD's inventory
	/// button, the selected item's actions, costumes and pickups, with the DummyServer keeping
	/// the player's items.
	/// </summary>
	public class ItemTests
	{
		/// <summary>The first scene, run until the login and the player's state are done, with
		/// a warrior as the active hero.</summary>
		static ObjectManagerHub StartGame()
		{
			// Reset comes first so no objects or pending frames from an earlier test remain; the
			// ten frames after the scene is built cover the login and the loading of the player's
			// state.
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			// Takes the living warrior with the lowest ID, so the class rules in the equip tests
			// apply to a known hero; Min throws if no warrior is alive.
			hub.HeroManager.SelectHero(hub.HeroManager.GetAliveHeroes().Where(h => h.GetClass() == Class.warrior).Min(h => h.GetID()));
			return hub;
		}

		/// <summary>A new player whose backpack holds the slots given and the crafted items of
		/// the recipes (each crafted from two cloth cubelets of tier 1), with gold and skulls.</summary>
		static ObjectManagerHub NewPlayer(string slots, params int[] recipes)
		{
			PlayerPrefs.DeleteAll();
			// A fixed seed makes anything drawn from UnityEngine.Random repeat between runs.
			Random.InitState(3);
			// This first start only gives Ask a running server; the state written below is loaded
			// by the second start at the end.
			StartGame();
			// Two cubelets of item 400 per recipe, used up by the crafting calls below; with no
			// recipes nothing is added.
			slots += recipes.Length > 0 ? Slot(400, 2 * recipes.Length) : string.Empty;
			// Each Slot text holds one '{', so Split returns one more piece than there are slots,
			// and the padding fills the list to 15. With one recipe and no other slots there are 2
			// pieces, so 15 - 2 + 1 = 14 empty slots (id -1) are added.
			Ask("item/update", "{ inventory: [" + slots + string.Concat(Enumerable.Repeat(Slot(-1, -1), 15 - slots.Split('{').Length + 1)) + "] }");
			// The tests read currency 0 as gold and 2 as skulls: 100 skulls drop to 90 on a slot
			// unlock and rise to 105 from a reward of 5.
			Ask("inventory/set", "{ '0': 2000, '2': 100 }");
			foreach (int recipe in recipes)
			{
				Ask("Crafting/constructEquipableItem", "{ recipe_id: " + recipe + ", level: 0 }");
			}
			// The second start makes the client load what the server now holds, so the returned
			// hub sees the crafted items.
			return StartGame();
		}

		/// <summary>
		/// Both the answer and the error callback write the same variable, so the caller gets
		/// whichever came and must check its 'error' key; the result is null if nothing arrived
		/// within the one frame.
		/// </summary>
		static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			GameServer.Send(command, payload == null ? null : JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		static string Slot(int id, int count)
		{
			// The trailing comma lets slots be joined by plain concatenation, and NewPlayer counts
			// them by their '{'.
			return "{ itemId: " + id + ", quantity: " + count + ", itemGuid: '' },";
		}

		/// <summary>The village's hero HUD (VillageController opens it), its inventory button clicked.</summary>
		static GameObject OpenOverview()
		{
			// Creating a VillageController opens the hero HUD; one frame lets it appear before its
			// inventory button is looked up.
			new GameObject("Village").AddComponent<Village.VillageController>();
			Engine.Run(1);
			Click(ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).transform.Find("InventoryButton"));
			return ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.HERO_OVERVIEW_DIALOG);
		}

		static GameInventoryItem Cell(GameObject dialog, System.Func<Common.Item.Item, bool> match)
		{
			// First throws when no filled cell matches, so a missing item fails the test here.
			return dialog.transform.Find("Filter/Items").GetComponentsInChildren<GameInventoryItem>().First(c => c.GetItem() != null && match(c.GetItem()));
		}

		static EquipableItem Crafted(int recipe)
		{
			// Only backpack slots are searched, so an equipped item is not found; the blueprint ID
			// ties the item to the recipe given to NewPlayer.
			return ObjectManagerHub.Instance.InventoryManager.GetInventory().slots.Select(s => s.IsEmpty() ? null : s.GetItem() as EquipableItem)
				.First(i => i != null && i.craftedItemData.blueprintID == recipe);
		}

		static void Click(Component c, string message = "OnClick")
		{
			// SendMessage calls the named method on every component of the object; the frame after
			// it lets the dialogs update before the checks.
			c.gameObject.SendMessage(message);
			Engine.Run(1);
		}

		[Fact]
		public void TheOverviewEquipsADoubleClickedItemComparesItFirstAndTheHeroKeepsItsStats()
		{
			ObjectManagerHub hub = NewPlayer("", 1);
			Hero hero = hub.HeroManager.GetActiveHero();
			int strength = hero.TotalStrength;
			EquipableItem sword = Crafted(1);
			// The preview and the equipped total are both checked against strength plus this first
			// effect's value.
			int bonus = (int)sword.GetEffects()[0].value;

			GameObject overview = OpenOverview();
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_OVERVIEW_DIALOG));
			AttributeData strengthLine = overview.transform.Find("Attributes/Grid").GetComponentsInChildren<AttributeData>().First(a => a.keyLabel.text == "Strength");
			Assert.Equal(strength.ToString(), strengthLine.valueLabel.text);

			GameInventoryItem cell = Cell(overview, i => i is EquipableItem);
			// A single click only selects: the strength line previews the would-be total in green
			// while the hero's stats stay as they were.
			Click(cell);
			Assert.Equal(ColorUtil.ColorGreen, strengthLine.valueLabel.color);
			Assert.Equal((strength + bonus).ToString(), strengthLine.valueLabel.text);

			// A double click equips into the right hand and removes the sword from the backpack.
			Click(cell, "OnDoubleClick");
			Assert.Equal(sword.GetUID(), hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetUID());
			Assert.Equal(strength + bonus, hero.TotalStrength);
			Assert.Equal((strength + bonus).ToString(), strengthLine.valueLabel.text);
			Assert.False(hub.InventoryManager.GetInventory().Contains(sword, 1));
			ItemReference rightHand = overview.transform.Find("Equipment/Grid/RIGHTHAND").GetComponent<ItemReference>();
			Assert.Equal(sword.GetUID(), rightHand.GetItem().GetUID());

			// The equipment comes back after a restart, so the equip was saved on the server.
			hub = StartGame();
			hero = hub.HeroManager.GetActiveHero();
			Assert.Equal(sword.GetUID(), hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetUID());
			Assert.False(hub.InventoryManager.GetInventory().Contains(sword, 1));

			overview = OpenOverview();
			rightHand = overview.transform.Find("Equipment/Grid/RIGHTHAND").GetComponent<ItemReference>();
			// Selecting the equipped slot and double-clicking it puts the sword back in the
			// backpack and restores the starting strength.
			Click(rightHand);
			Click(rightHand, "OnDoubleClick");
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND]);
			Assert.True(hub.InventoryManager.GetInventory().Contains(sword, 1));
			Assert.Equal(strength, hero.TotalStrength);
		}

		[Fact]
		public void EquippingFollowsTheClassTwoHandAndDualWieldRulesByClickAndByDrag()
		{
			// Crafting uses up all eight cubelets, so every cell holds an EquipableItem and the
			// casts below hold.
			ObjectManagerHub hub = NewPlayer("", 1, 1, 3, 4);
			Hero hero = hub.HeroManager.GetActiveHero();
			GameObject overview = OpenOverview();
			Inventory backpack = hub.InventoryManager.GetInventory();

			// The warrior can't equip the dagger, so the right hand stays empty.
			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.DAGGER), "OnDoubleClick");
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND]);

			// The first sword leaves the grid once equipped, so the same match then finds the
			// second, which goes to the left hand.
			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.SWORD), "OnDoubleClick");
			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.SWORD), "OnDoubleClick");
			Assert.Equal(WEAPON_TYPE.SWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetWeaponType());
			Assert.Equal(WEAPON_TYPE.SWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.LEFTHAND].GetWeaponType());

			GameInventoryItem greatsword = Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.GREATSWORD);
			greatsword.gameObject.SendMessage("OnDragStart");
			// Single checks that starting the drag made exactly one dragged copy.
			UIDragDropItem dragged = UIDragDropItem.draggedItems.Single();
			// The dragged copy shows the item's own icon, made ready in the icon atlas.
			IRenderableIcon icon = (IRenderableIcon)greatsword.GetItem();
			Assert.Equal(icon.GetDisplayName(), ((DraggableItem)dragged).uniqueIcon.spriteName);
			Assert.True(hub.RenderingStateFactory.GetVisibilityOfIcon(icon));
			((DraggableItem)dragged).StopDragging(overview.transform.Find("Equipment/Grid/RIGHTHAND").gameObject);
			// Dropping the two-handed greatsword on the right hand also clears the left; the frame
			// lets the equip complete.
			Engine.Run(1);

			Assert.Equal(WEAPON_TYPE.GREATSWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetWeaponType());
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.LEFTHAND]);
			// Both swords return to the backpack.
			Assert.Equal(2, backpack.slots.Count(s => !s.IsEmpty() && s.GetItem() is EquipableItem e && e.GetWeaponType() == WEAPON_TYPE.SWORD));
		}

		static void Press(GameObject dialog, string action)
		{
			Click(dialog.transform.Find("Actions/" + action + "/Button"));
		}

		static int Count(int itemId)
		{
			return ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(itemId);
		}

		static int Gold()
		{
			return ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD);
		}

		[Fact]
		public void TheBackpackUnlocksSlotsForSkullsAndItsGridsPageAndFilter()
		{
			ObjectManagerHub hub = NewPlayer(Slot(300, 1) + Slot(0, 3), 1);
			GameObject overview = OpenOverview();
			PageNavBehaviour pageNav = overview.transform.Find("Inventory").GetComponentInChildren<PageNavBehaviour>();
			// Fifteen slots fill two grid pages.
			Assert.Equal(2, pageNav.PageCount);

			// The unlock takes 10 skulls and adds 5 slots, 15 to 20, which needs a third page.
			Click(overview.transform.Find("Filter/Unlock/Button"));
			Assert.Equal(20, hub.InventoryManager.GetInventory().slots.Count);
			Assert.Equal(90, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SKULLS));
			Assert.Equal(3, pageNav.PageCount);
			Assert.Equal(TextUtil.FormatInteger(5), overview.transform.Find("Filter/Unlock/Slots").GetComponent<UILabel>().text);

			// Four presses step to a filter that shows only the sword, under which the unlock
			// control is hidden.
			for (int i = 0; i < 4; i++)
			{
				Click(overview.transform.Find("Filter/FilterButton"));
			}
			GameInventoryItem[] shown = overview.transform.Find("Filter/Items").GetComponentsInChildren<GameInventoryItem>().Where(c => !c.IsEmpty()).ToArray();
			Assert.Equal(WEAPON_TYPE.SWORD, ((EquipableItem)shown.Single().GetItem()).GetWeaponType());
			Assert.False(overview.transform.Find("Filter/Unlock").gameObject.activeSelf);

			// The larger backpack survives the restart, so the unlock was saved on the server.
			hub = StartGame();
			Assert.Equal(20, hub.InventoryManager.GetInventory().slots.Count);
		}

		[Fact]
		public void TheSelectedItemsActionsOpenAChestWithItsKeyLearnFromABookSellAndUse()
		{
			ObjectManagerHub hub = NewPlayer(Slot(300, 1) + Slot(310, 1) + Slot(340, 1) + Slot(350, 2));
			GameObject overview = OpenOverview();
			int gold = Gold();

			// With the chest selected Learn is hidden; the chest dialog's Unlock uses up chest and
			// key and pays two of item 0, five of item 400 and 50 gold.
			Click(Cell(overview, i => i.itemType == ITEM_TYPE.CHEST));
			Assert.False(overview.transform.Find("Actions/Learn/Button").gameObject.activeSelf);
			Press(overview, "ChestUnlock");
			GameObject chest = hub.DialogManager.GetDialog(DIALOG_TYPE.WING_CHEST_DIALOG);
			Click(chest.transform.Find("Unlock"));
			Assert.Equal(0, Count(300));
			Assert.Equal(0, Count(310));
			Assert.Equal(2, Count(0));
			Assert.Equal(5, Count(400));
			Assert.Equal(gold + 50, Gold());

			Click(Cell(overview, i => i.itemType == ITEM_TYPE.SKILLBOOK));
			// Learn opens the library on the book's own entry; closing it puts the overview back
			// on top.
			Press(overview, "Learn");
			Assert.Equal(340, hub.DialogManager.GetDialog(DIALOG_TYPE.LIBRARY_DIALOG).GetComponent<Village.UI.LibraryUI.LibraryData>().GetData().dataId);
			hub.DialogManager.CloseDialog(DIALOG_TYPE.LIBRARY_DIALOG, string.Empty);

			Click(Cell(overview, i => i.itemType == ITEM_TYPE.SKILLBOOK));
			// Each press sells one book; with the chest's 50 gold the total rises by 70, so the
			// two sales add 20.
			Press(overview, "Sell");
			Assert.Equal(1, Count(340));
			Press(overview, "Sell");
			Assert.Equal(0, Count(340));
			Assert.Equal(gold + 70, Gold());

			// Double-clicking turns both of item 350 into one of item 320, and the restart shows
			// the server kept that and the gold.
			Click(Cell(overview, i => i.itemType == ITEM_TYPE.COMBINABLE), "OnDoubleClick");
			Assert.Equal(0, Count(350));
			Assert.Equal(1, Count(320));
			hub = StartGame();
			Assert.Equal(0, Count(350));
			Assert.Equal(1, Count(320));
			Assert.Equal(gold + 70, Gold());
		}

		[Fact]
		public void CubeletsConvertInTheirDialogAndACraftedItemIsDismantledAfterItsTutorialAndConfirmation()
		{
			// Twelve cubelets remain after recipe 1 uses the two that NewPlayer adds.
			ObjectManagerHub hub = NewPlayer(Slot(400, 12), 1);
			GameObject overview = OpenOverview();
			int gold = Gold();

			Click(Cell(overview, i => i.itemType == ITEM_TYPE.CUBELET));
			Press(overview, "Convert");
			GameObject dialog = hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_CUBELET_DIALOG);
			// One conversion takes 10 of item 400 and 25 gold for one of item 401: 12 leaves 2, as
			// LeftAmount shows.
			Click(dialog.transform.Find("Convert"));
			Assert.Equal(2, Count(400));
			Assert.Equal(1, Count(401));
			Assert.Equal(gold - 25, Gold());
			Assert.Equal(TextUtil.FormatCount(2), dialog.transform.Find("LeftAmount").GetComponent<UILabel>().text);
			hub.DialogManager.CloseDialog(DIALOG_TYPE.HERO_CUBELET_DIALOG, string.Empty);

			Click(Cell(overview, i => i is EquipableItem));
			// The first press shows no confirmation popup; the second opens it, and its second
			// button confirms.
			Press(overview, "Dismantle");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
			Press(overview, "Dismantle");
			GameObject popup = hub.DialogManager.GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			Click(popup.transform.Find("Buttons").GetComponentsInChildren<UIButton>()[1]);
			Assert.Empty(hub.InventoryManager.GetInventory().slots.Where(s => !s.IsEmpty() && s.GetItem() is EquipableItem));
			// Dismantling pays 25 gold, restoring the gold from before the conversion; the restart
			// checks the server kept both results.
			Assert.Equal(gold - 25 + 25, Gold());

			hub = StartGame();
			Assert.Equal(1, Count(401));
			Assert.Equal(gold, Gold());
		}

		[Fact]
		public void APickedUpCostumeUnlocksAndTheCostumeListDressesTheHero()
		{
			ObjectManagerHub hub = NewPlayer("");
			GameObject go = new GameObject("CostumePickup");
			// The object stays inactive while the component is added and its fields set, so Awake
			// and OnEnable run only once itemMesh and heroPrefab are assigned.
			go.SetActive(false);
			Game.Gameplay.CostumePickup pickup = go.AddComponent<Game.Gameplay.CostumePickup>();
			pickup.itemMesh = new GameObject("Mesh").transform;
			pickup.heroPrefab = new GameObject("HeroModel");
			go.SetActive(true);
			pickup.SetCostume(1);
			pickup.PlayerPickup(new GameObject("Player"));
			Engine.Run(1);
			Assert.True(hub.InventoryManager.GetHeroCostumes().HasCostumeById(1));

			GameObject overview = OpenOverview();
			CostumeRef[] costumes = overview.transform.Find("Costumes").GetComponentsInChildren<CostumeRef>();
			// Only the picked-up costume is unlocked; clicking it dresses the active hero, and
			// both survive the restart.
			Assert.Equal(CostumeRef.State.Unlocked, costumes.Single(c => c.GetId() == 1).GetState());
			Assert.Equal(CostumeRef.State.Locked, costumes.Single(c => c.GetId() == 2).GetState());
			Click(costumes.Single(c => c.GetId() == 1));
			Assert.Equal(1, hub.HeroManager.GetActiveHero().getHeroData().equippedCostume);

			hub = StartGame();
			Assert.True(hub.InventoryManager.GetHeroCostumes().HasCostumeById(1));
			Assert.Equal(1, hub.HeroManager.GetActiveHero().getHeroData().equippedCostume);
		}

		/// <summary>A message of the type with 50 gold, 5 skulls and two potions, claimed in the list of the
		/// mailbox that the village HUD's mail button opens (MessageReference.Process), and the
		/// pickup screen that shows its loot.</summary>
		static GameObject Claim(ObjectManagerHub hub, MessageUtil.MessageType type, DIALOG_TYPE pickup)
		{
			// Writes one message with id 3 holding three attachments, two of messageType 1 and one
			// of messageType 2.
			Ask("message/set", "{ messages: [ { id: 3, type: " + (int)type + ", attachments: [ { messageType: 1, id: 0, amount: 50 }, { messageType: 1, id: 2, amount: 5 }, { messageType: 2, id: 0, amount: 2 } ], meta_data: { data: {} } } ] }");
			new GameObject("Village").AddComponent<Village.VillageController>();
			Engine.Run(1);
			Click(hub.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<HeroViewModel>().mailButton);
			GameObject mailbox = hub.DialogManager.GetDialog(DIALOG_TYPE.MESSAGES);
			// A frame after the mailbox opens fills its list before the Claim button is looked up.
			Engine.Run(1);
			Click(mailbox.GetComponentInChildren<Common.UI.MessageReference>().transform.Find("Claim"));
			Engine.Run(1);
			return hub.DialogManager.GetDialog(pickup);
		}

		[Fact]
		public void TheBundlePickupListsTheLootAndPaysItAfterOk()
		{
			ObjectManagerHub hub = NewPlayer("");
			int gold = Gold();
			GameObject dialog = Claim(hub, MessageUtil.MessageType.PurchaseItems, DIALOG_TYPE.BUNDLE_PICKUP_DIALOG);
			// One radio button per attachment, and nothing is paid while the list is shown.
			Assert.Equal(3, dialog.transform.Find("Bundle/Items").GetComponent<RadioButtonGroup>().radioButtons.Count);
			Assert.Equal(gold, Gold());

			Click(dialog.transform.Find("Ok"));
			// Two seconds let the dialog close; the payment then shows in the client and in the
			// server's own inventory answer.
			Engine.RunFor(2f);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.BUNDLE_PICKUP_DIALOG));
			Assert.Equal(gold + 50, Gold());
			Assert.Equal(2, Count(0));
			Assert.Equal(gold + 50, Ask("inventory/get", null)["currencies"][0].Value<int>("amount"));
		}

		[Fact]
		public void TheGenericPickupWaitsForATapOpensAndCollectsTheLootOnTheNext()
		{
			ObjectManagerHub hub = NewPlayer("");
			int gold = Gold();
			GameObject goldMeter = new GameObject("GoldMeter");
			goldMeter.transform.position = new Vector3(3f, 0f, 0f);
			// Registering this position gives the gold flights a target.
			hub.DialogManager.RegisterPosition(UIPositions.Positions.GOLD, goldMeter.transform);
			GameObject dialog = Claim(hub, MessageUtil.MessageType.ArenaRankReward, DIALOG_TYPE.GENERIC_PICKUP_UI);
			Engine.RunFor(1f);
			Assert.True(dialog.transform.Find("Tap").gameObject.activeSelf);
			Assert.Equal(GenericPickupViewModel.State.TapToContinue, dialog.GetComponent<GenericPickupViewModel>().stateMachine.GetCurrentState());

			Click(dialog.transform.Find("Tap"));
			// The first tap opens the loot; 4.5 seconds later the dialog waits again, having paid
			// nothing and launched no currency units.
			Engine.RunFor(4.5f);
			Assert.Equal(GenericPickupViewModel.State.TapToRewards, dialog.GetComponent<GenericPickupViewModel>().stateMachine.GetCurrentState());
			Assert.Equal(gold, Gold());
			Transform flights = hub.DialogManager.GetHudSecondary().transform;
			Assert.Empty(flights.GetComponentsInChildren<CurrencyUnit>(true));

			// The second tap pays at once and starts the flights.
			Click(dialog.transform.Find("Tap"));
			Assert.Equal(gold + 50, Gold());
			Assert.Equal(2, Count(0));
			// The gold flies in to its meter, one unit for each coin, well before their lifespan runs out.
			Assert.Equal(50, flights.GetComponentsInChildren<CurrencyUnit>().Length);
			// Six seconds later every unit and collect animation is gone and the dialog has
			// closed.
			Engine.RunFor(6f);
			Assert.Empty(flights.GetComponentsInChildren<CurrencyUnit>(true));
			Assert.Empty(flights.GetComponentsInChildren<CurrencyCollectAnimation>(true));
			// After the flights the skulls meter shows the wallet's skulls.
			Assert.Equal(105, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SKULLS));
			Assert.Equal(105, hub.DialogManager.Quantities.skulls.Value);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.GENERIC_PICKUP_UI));
		}
	}
}
