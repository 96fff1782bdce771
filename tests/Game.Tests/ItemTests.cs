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
			Engine.Reset();
			Host.Program.CreateFirstScene();
			Engine.Run(10);
			ObjectManagerHub hub = ObjectManagerHub.Instance;
			hub.HeroManager.SelectHero(hub.HeroManager.GetAliveHeroes().First(h => h.GetClass() == Class.warrior).GetID());
			return hub;
		}

		/// <summary>A new player whose backpack holds the slots given and the crafted items of
		/// the recipes, with gold and skulls.</summary>
		static ObjectManagerHub NewPlayer(string slots, params int[] recipes)
		{
			PlayerPrefs.DeleteAll();
			Random.InitState(3);
			StartGame();
			Ask("item/update", "{ inventory: [" + slots + string.Concat(Enumerable.Repeat(Slot(-1, -1), 15 - slots.Split('{').Length + 1)) + "] }");
			Ask("inventory/set", "{ '0': 2000, '2': 100 }");
			foreach (int recipe in recipes)
			{
				foreach (Common.Material.Cubelet cubelet in ((Village.Crafting.RecipeCost)ObjectManagerHub.Instance.Static.RecipeCost.GetBlueprint(recipe)).getLevels()[0].cubelets)
				{
					Server.DServer.RequestHandler.Server.GetHandler<Server.DServer.ItemHandler>().Add(InventoryManager.GetCubeletItemId(cubelet.id, cubelet.tier), cubelet.amount);
				}
				Ask("Crafting/constructEquipableItem", "{ recipe_id: " + recipe + ", level: 0 }");
			}
			return StartGame();
		}

		static JObject Ask(string command, string payload)
		{
			JObject answer = null;
			GameServer.Send(command, payload == null ? null : JObject.Parse(payload), message => answer = message, RequestType.Normal, message => answer = message);
			Engine.Run(1);
			return answer;
		}

		static string Slot(int id, int count)
		{
			return "{ itemId: " + id + ", quantity: " + count + ", itemGuid: '' },";
		}

		/// <summary>The HUD's inventory button, as the hero HUD's view holds it, clicked.</summary>
		static GameObject OpenOverview()
		{
			GameObject go = new GameObject("InventoryButton");
			go.AddComponent<BoxCollider>();
			InventoryButton inventoryButton = go.AddComponent<InventoryButton>();
			inventoryButton.uiButton = go.AddComponent<UIButton>();
			inventoryButton.itemIcon = new GameObject("Icon").AddComponent<ItemIcon>();
			inventoryButton.defaultIcon = new GameObject("Default").AddComponent<UISprite>();
			inventoryButton.heroLabel = new GameObject("Hero").AddComponent<UILabel>();
			inventoryButton.itemLabel = new GameObject("Item").AddComponent<UILabel>();
			inventoryButton.playerNameLabel = new GameObject("Player").AddComponent<UILabel>();
			inventoryButton.overviewAnchor = new GameObject("Anchor").AddComponent<UIWidget>();
			inventoryButton.banner = new GameObject("Banner");
			Engine.Frame();
			go.SendMessage("OnClick");
			Engine.Run(1);
			return ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.HERO_OVERVIEW_DIALOG);
		}

		static GameInventoryItem Cell(GameObject dialog, System.Func<Common.Item.Item, bool> match)
		{
			return dialog.transform.Find("Filter/Items").GetComponentsInChildren<GameInventoryItem>().First(c => c.GetItem() != null && match(c.GetItem()));
		}

		static EquipableItem Crafted(int recipe)
		{
			return ObjectManagerHub.Instance.InventoryManager.GetInventory().slots.Select(s => s.IsEmpty() ? null : s.GetItem() as EquipableItem)
				.First(i => i != null && i.craftedItemData.blueprintID == recipe);
		}

		static void Click(Component c, string message = "OnClick")
		{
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
			int bonus = (int)sword.GetEffects()[0].value;

			GameObject overview = OpenOverview();
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_OVERVIEW_DIALOG));
			AttributeData strengthLine = overview.transform.Find("Attributes/Grid").GetComponentsInChildren<AttributeData>().First(a => a.keyLabel.text == "Strength");
			Assert.Equal(strength.ToString(), strengthLine.valueLabel.text);

			GameInventoryItem cell = Cell(overview, i => i is EquipableItem);
			Click(cell);
			Assert.Equal(ColorUtil.ColorGreen, strengthLine.valueLabel.color);
			Assert.Equal((strength + bonus).ToString(), strengthLine.valueLabel.text);

			Click(cell, "OnDoubleClick");
			Assert.Equal(sword.GetUID(), hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetUID());
			Assert.Equal(strength + bonus, hero.TotalStrength);
			Assert.Equal((strength + bonus).ToString(), strengthLine.valueLabel.text);
			Assert.False(hub.InventoryManager.GetInventory().Contains(sword, 1));
			ItemReference rightHand = overview.transform.Find("Equipment/Grid/RIGHTHAND").GetComponent<ItemReference>();
			Assert.Equal(sword.GetUID(), rightHand.GetItem().GetUID());

			hub = StartGame();
			hero = hub.HeroManager.GetActiveHero();
			Assert.Equal(sword.GetUID(), hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetUID());
			Assert.False(hub.InventoryManager.GetInventory().Contains(sword, 1));

			overview = OpenOverview();
			rightHand = overview.transform.Find("Equipment/Grid/RIGHTHAND").GetComponent<ItemReference>();
			Click(rightHand);
			Click(rightHand, "OnDoubleClick");
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND]);
			Assert.True(hub.InventoryManager.GetInventory().Contains(sword, 1));
			Assert.Equal(strength, hero.TotalStrength);
		}

		[Fact]
		public void EquippingFollowsTheClassTwoHandAndDualWieldRulesByClickAndByDrag()
		{
			ObjectManagerHub hub = NewPlayer("", 1, 1, 3, 4);
			Hero hero = hub.HeroManager.GetActiveHero();
			GameObject overview = OpenOverview();
			Inventory backpack = hub.InventoryManager.GetInventory();

			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.DAGGER), "OnDoubleClick");
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND]);

			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.SWORD), "OnDoubleClick");
			Click(Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.SWORD), "OnDoubleClick");
			Assert.Equal(WEAPON_TYPE.SWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetWeaponType());
			Assert.Equal(WEAPON_TYPE.SWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.LEFTHAND].GetWeaponType());

			GameInventoryItem greatsword = Cell(overview, i => ((EquipableItem)i).GetWeaponType() == WEAPON_TYPE.GREATSWORD);
			greatsword.allItemsDraggable = true;
			greatsword.gameObject.SendMessage("OnDragStart");
			UIDragDropItem dragged = UIDragDropItem.draggedItems.Single();
			((DraggableItem)dragged).StopDragging(overview.transform.Find("Equipment/Grid/RIGHTHAND").gameObject);
			Engine.Run(1);

			Assert.Equal(WEAPON_TYPE.GREATSWORD, hero.GetEquippedItems()[(int)ITEM_SLOT.RIGHTHAND].GetWeaponType());
			Assert.Null(hero.GetEquippedItems()[(int)ITEM_SLOT.LEFTHAND]);
			Assert.Equal(2, backpack.slots.Count(s => !s.IsEmpty() && s.GetItem() is EquipableItem e && e.GetWeaponType() == WEAPON_TYPE.SWORD));
		}
	}
}
