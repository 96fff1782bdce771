/*
 * Maps item and recipe data to sprite and resource keys, equip slots, effect types and JSON, and
 * builds item icon objects for the UI. It also moves items between the backpack and the equipment
 * inventory, and tries to equip items. Shared game state comes from the ObjectManagerHub.Instance
 * singleton: static blueprint data, the item factory, the inventories and the active hero.
 * GetRecipeSpritePath builds on GetRecipeTypeKey. The CreateItemObject overloads resolve an item
 * and then choose a prefab through LoadItemPrefab or LoadItemTypePrefab. TryEquipItem falls back
 * to EquipMixingMessage when an offhand item cannot be equipped.
 */
using System;
using System.Collections.Generic;
using Blueprint.Factory;
using Common.Hero;
using Common.ObjectManager;
using Common.UI;
using Common.Util;
using IconRendering;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Village.Crafting;
using Object = UnityEngine.Object;

namespace Common.Item
{
	public class ItemUtil
	{
		/// <summary>
		/// Number of leading backpack slot positions whose items are cached with High priority in
		/// CacheInventoryIcons; empty slots still count towards it.
		/// </summary>
		private const int iconCount = 26;


		/// <summary>
		/// Retrives the item's sprite name based on recipe type, tier and made item id
		/// </summary>
		public static string GetRecipeSpritePath(RecipeBlueprint recipeBlueprint, string tierPrefix)
		{
			// The tier prefix is appended directly with no separator, so the result is the type
			// key followed by the prefix.
			return GetRecipeTypeKey(recipeBlueprint) + tierPrefix;
		}

		public static string GetCraftedItemVariation(RecipeBlueprint recipeBlueprint, CraftedItemData itemData)
		{
			// Stays empty when the variation id is unknown or the tier or variation index falls
			// outside the table.
			string name = string.Empty;
			var tier = GetTier(itemData);
			var variationInfo = ObjectManagerHub.Instance.Static.ItemVariationInfo;
			if (variationInfo.ContainsId(recipeBlueprint.variationId))
			{
				var variationBlueprint = variationInfo.GetBlueprint(recipeBlueprint.variationId);
				var variationDescription = (ItemVariationDescription)variationBlueprint;
				Debug.Log(recipeBlueprint.idString);
				// Both indices are bounds-checked; for example, a capped tier of 6 against a table
				// with 5 tier rows leaves the name empty instead of throwing.
				if (tier < variationDescription.variations_per_tier.Length && variationDescription.variations_per_tier[tier].Length > itemData.itemVariation)
				{
					name = variationDescription.variations_per_tier[tier][itemData.itemVariation];
				}
			}
			return name;
		}

		private static int GetTier(CraftedItemData item)
		{
			// Floors the tier and caps it at 6; for example, itemTier 3.7 gives 3 and 8.2 gives 6.
			return (int)Math.Min(6d, Math.Floor((double)item.itemTier));
		}

		/// <summary>
		/// Retrives the item's sprite name based on recipe type and made item id
		/// </summary>
		public static string GetItemIconPath(UseableItem item)
		{
			return GetItemIconPath(item.idString);
		}
		
		public static string GetItemIconPath(ItemBlueprint item)
		{
			return GetItemIconPath(item.idString);
		}

		public static string GetItemIconPath(string item)
		{
			// The ITEM prefix is joined to the id and the whole string is lowercased, so ids
			// differing only in case give the same path.
			return (Constant.CString.ITEM + item).ToLower();
		}

		/// <summary>
		/// Concatinates various recipe attributes to retrieve the sprite type name
		/// </summary>
		public static string GetRecipeTypeKey(RecipeBlueprint recipeBlueprint)
		{
			// Every key except the offhand-armor case starts with the UNDEFINED constant; for
			// example, a light armor recipe gives UNDEFINED+ARMOR+LIGHT.
			string name = Constant.CString.UNDEFINED;

			switch (recipeBlueprint.type)
			{
				case RECIPE_TYPE.ARMOR:
					name = name + Constant.CString.ARMOR;
					if (recipeBlueprint.equipableItemType == EQUIPABLE_ITEM_TYPE.OFFHAND)
						return Constant.CString.OFFHAND;
					switch (recipeBlueprint.armorAttributes.armorType)
					{
						case ARMOR_TYPE.LIGHT:
							name = name + Constant.CString.LIGHT;
							break;
						case ARMOR_TYPE.MEDIUM:
							name = name + Constant.CString.MEDIUM;
							break;
						case ARMOR_TYPE.HEAVY:
							name = name + Constant.CString.HEAVY;
							break;
						default:
							// Armor types other than light, medium and heavy are rejected.
							throw new ArgumentOutOfRangeException("recipeBlueprint");
					}
					break;
				case RECIPE_TYPE.JEWLERY:
					// Jewelry gets no category segment; offhand jewelry uses the WEAPON segment,
					// and every type other than belt or offhand falls back to RING.
					switch (recipeBlueprint.equipableItemType)
					{
						case EQUIPABLE_ITEM_TYPE.BELT:
							name = name + Constant.CString.BELT;
							break;
						case EQUIPABLE_ITEM_TYPE.OFFHAND:
							name = name + Constant.CString.WEAPON;
							break;
						default:
							name = name + Constant.CString.RING;
							break;
					}
					break;
				case RECIPE_TYPE.WEAPON:
					name = name + Constant.CString.WEAPON;
					switch (recipeBlueprint.weaponAttributes.weaponType)
					{
						case WEAPON_TYPE.AXE:
							name = name + Constant.CString.AXE;
							break;
						case WEAPON_TYPE.BOW:
							name = name + Constant.CString.BOW;
							break;
						case WEAPON_TYPE.CROSSBOW:
							name = name + Constant.CString.CROSSBOW;
							break;
						case WEAPON_TYPE.DAGGER:
							name = name + Constant.CString.DAGGER;
							break;
						case WEAPON_TYPE.GREATAXE:
							name = name + Constant.CString.GREATAXE;
							break;
						case WEAPON_TYPE.GREATMACE:
							name = name + Constant.CString.GREATMACE;
							break;
						case WEAPON_TYPE.MACE:
							name = name + Constant.CString.MACE;
							break;
						case WEAPON_TYPE.STAFF:
							name = name + Constant.CString.STAFF;
							break;
						case WEAPON_TYPE.SWORD:
							name = name + Constant.CString.SWORD;
							break;
						case WEAPON_TYPE.GREATSWORD:
							name = name + Constant.CString.GREATSWORD;
							break;
						case WEAPON_TYPE.WAND:
							name = name + Constant.CString.WAND;
							break;
						default:
							// Weapon types without a sprite segment are rejected.
							throw new ArgumentOutOfRangeException("recipeBlueprint");
					}
					break;
				default:
					// Recipe types other than armor, jewelry and weapon are rejected.
					throw new ArgumentOutOfRangeException("recipeBlueprint");
			}
			return name;
		}

		public static List<ITEM_SLOT> GetEquipSlots(EQUIPABLE_ITEM_TYPE itemType, bool dualWield)
		{
			// Lists every candidate slot for the type. Rings give the right ring first, then the
			// left. A weapon lists both hands when dualWield is false, but only the right hand
			// when it is true.
			List<ITEM_SLOT> slotList = new List<ITEM_SLOT>();
			switch(itemType)
			{
				case EQUIPABLE_ITEM_TYPE.BELT:
					slotList.Add(ITEM_SLOT.WAIST);
				break;
				case EQUIPABLE_ITEM_TYPE.BOOTS:
					slotList.Add(ITEM_SLOT.FEET);
				break;
				case EQUIPABLE_ITEM_TYPE.CHEST:
					slotList.Add(ITEM_SLOT.CHEST);
				break;
				case EQUIPABLE_ITEM_TYPE.GLOVES:
					slotList.Add(ITEM_SLOT.HANDS);
					break;
				case EQUIPABLE_ITEM_TYPE.HELMET:
					slotList.Add(ITEM_SLOT.HEAD);
					break;
				case EQUIPABLE_ITEM_TYPE.NECKLACE:
					slotList.Add(ITEM_SLOT.AMULET);
					break;
				case EQUIPABLE_ITEM_TYPE.OFFHAND:
					slotList.Add(ITEM_SLOT.LEFTHAND);
					break;
				case EQUIPABLE_ITEM_TYPE.RING:
					slotList.Add(ITEM_SLOT.RIGHTRING);
					slotList.Add(ITEM_SLOT.LEFTRING);
					break;
				case EQUIPABLE_ITEM_TYPE.WEAPON:
					slotList.Add(ITEM_SLOT.RIGHTHAND);
					if (!dualWield)
						slotList.Add(ITEM_SLOT.LEFTHAND);
				break;
				default:
					throw new ArgumentOutOfRangeException("itemType");
			}
			return slotList;
		}

		//	modifying this could cause mismatch between ITEM_EFFECT_TYPE and DamageType.
		public static ITEM_EFFECT_TYPE ToItemEffectType(Game.Core.DamageType damageType)
		{
			// Relies on ITEM_EFFECT_TYPE values lining up with DamageType values shifted by 18;
			// for example, DamageType value 0 maps to effect value 18 and value 2 maps to 20.
			return (ITEM_EFFECT_TYPE)((int)damageType + 18);
		}

		public static JArray ToItemCountJson(List<Material.Item> ingrediantList)
		{
			// Duplicate material ids are merged by summing their amounts; for example, (5,2),
			// (5,3), (7,1) become {id 5, amount 5} and {id 7, amount 1}. An empty list yields an
			// empty JArray.
			Dictionary<int, int> ingredients = new Dictionary<int, int>();

			foreach(Material.Item mat in ingrediantList)
			{
				if(ingredients.ContainsKey(mat.id))
				{
					ingredients[mat.id] += mat.amount;
				}
				else
				{
					ingredients[mat.id] = mat.amount;
				}
			}

			JArray consumed = new JArray();
			foreach(KeyValuePair<int, int> kvp in ingredients)
			{
				JObject json = new JObject();
				json.Add(Constant.JsonKey.ID, kvp.Key);
				json.Add(Constant.JsonKey.AMOUNT, kvp.Value);
				consumed.Add(json);
			}

			return consumed;
		}

		/// <summary>
		/// Instantiates the UI object of the itemId passed (based on item type).
		/// </summary>
		/// <returns>instantiated icon</returns>
		public static GameObject CreateItemObject(int itemId)
		{
			// An id the factory does not return an item for yields null, with no object created.
			Item item = (Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemId);
			if (item == null)
				return null;
			return CreateItemObject(item);
		}

		/// <summary>
		/// Instantiates the UI object of the item (based on item type).
		/// </summary>
		/// <returns>instantiated icon</returns>
		public static GameObject CreateItemObject(Item item)
		{
			if (item == null)
				return null;
			// Items with a null or empty sprite name are logged and produce no object.
			string spriteName = item.BaseSpriteName();
			if (!string.IsNullOrEmpty(spriteName))
			{
				GameObject icon = null;
				if (item.itemType == ITEM_TYPE.EQUIPABLE)
				{
					// Equipable prefab keys use the text before the first underscore, then before
					// the first hyphen; for example, "abc-1_x" gives "abc".
					string tierName = spriteName.Split('_')[0];
					icon = LoadItemPrefab(tierName.Split('-')[0]);
				}
				else
					icon = LoadItemTypePrefab(item.itemType);
				// The loaded prefab is expected to carry an ItemRoot component, which is bound to
				// the item here.
				icon.GetComponent<ItemRoot>().SetItem(item);
				return icon;
			}
			else
			{
				Util.Logger.Log(string.Format("ItemId {0} has null or empty spriteName", item.idString), LoggerCategory.NO_CATEGORY);
				return null;
			}
		}

		/// <summary>
		/// Instantiates the UI object of the weaponType passed (based on item type).
		/// </summary>
		/// <returns>instantiated icon</returns>
		public static GameObject LoadItemPrefab(string weaponType)
		{
			// A missing named icon resource falls back to the default weapon icon prefab.
			GameObject icon = Common.Util.ResourceUtil.Load<GameObject>(Constant.CString.WEAPON_ICON + weaponType, false);

			if (icon == null)
			{
				icon = Common.Util.ResourceUtil.Load<GameObject>(Constant.CString.WEAPON_ICON_DEFAULT, false);
			}
			GameObject instantiated = Object.Instantiate(icon) as GameObject;
			// Copies the prefab's name so the instance does not keep the "(Clone)" suffix Unity
			// adds.
			instantiated.name = icon.name;
			return instantiated;
		}

		/// <summary>
		/// Instantiates the UI item icon based off the ITEM_TYPE (if not a weapon).
		/// </summary>
		/// <returns>instantiated icon</returns>
		public static GameObject LoadItemTypePrefab(ITEM_TYPE itemType)
		{
			switch (itemType)
			{
				case ITEM_TYPE.CUBELET:
					// Only cubelets have their own key. Every other non-equipable type loads with
					// the UNDEFINED key and reaches the default icon if no resource matches.
					return LoadItemPrefab(Constant.CString.CUBELET);
				default:
					return LoadItemPrefab(Constant.CString.UNDEFINED);
			}
		}

		public static ITEM_SLOT GetEquipSlot(EQUIPABLE_ITEM_TYPE itemType, int slot = 0)
		{
			// Returns a single slot. For rings and weapons, slot 0 selects the right side and 1
			// the left; any other index throws. The index is ignored for all other types.
			switch (itemType)
			{
				case EQUIPABLE_ITEM_TYPE.BELT:
					return ITEM_SLOT.WAIST;
				case EQUIPABLE_ITEM_TYPE.BOOTS:
					return ITEM_SLOT.FEET;
				case EQUIPABLE_ITEM_TYPE.CHEST:
					return ITEM_SLOT.CHEST;
				case EQUIPABLE_ITEM_TYPE.GLOVES:
					return ITEM_SLOT.HANDS;
				case EQUIPABLE_ITEM_TYPE.HELMET:
					return ITEM_SLOT.HEAD;
				case EQUIPABLE_ITEM_TYPE.NECKLACE:
					return ITEM_SLOT.AMULET;
				case EQUIPABLE_ITEM_TYPE.OFFHAND:
					return ITEM_SLOT.LEFTHAND;
				case EQUIPABLE_ITEM_TYPE.RING:
					{
						switch (slot)
						{
							case 0:
								return ITEM_SLOT.RIGHTRING;
							case 1:
								return ITEM_SLOT.LEFTRING;
							default:
								throw new ArgumentOutOfRangeException("slot");
						}
					}
				case EQUIPABLE_ITEM_TYPE.WEAPON:
					{
						switch (slot)
						{
							case 0:
								return ITEM_SLOT.RIGHTHAND;
							case 1:
								return ITEM_SLOT.LEFTHAND;
							default:
								throw new ArgumentOutOfRangeException("slot");
						}
					}
				default:
					throw new ArgumentOutOfRangeException("itemType");
			}
		}

		public static bool IsArmorSlot(ITEM_SLOT slot)
		{
			// Both hand slots count as armor slots here, while the amulet and ring slots do not.
			switch (slot)
			{
				case ITEM_SLOT.HEAD:
				case ITEM_SLOT.HANDS:
				case ITEM_SLOT.WAIST:
				case ITEM_SLOT.FEET:
				case ITEM_SLOT.RIGHTHAND:
				case ITEM_SLOT.LEFTHAND:
				case ITEM_SLOT.CHEST:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a string of the passed string parameter colored depending on item quality
		/// </summary>
		public static string ColorByQuality(string input, ITEM_QUALITY quality)
		{
			// The color comes from the quality, and the input text is wrapped in it.
			var color = Util.QualityUtil.Color(quality);
			return Util.TextUtil.FormatColoredText(input, color);
		}

		public static void TransferItem(Inventory inventory, Item item)
		{
			// Moves one unit of the item into the given inventory. The origin is the other
			// inventory of the backpack and equipment pair, so adding to the backpack pulls from
			// the equipment inventory and vice versa.
			switch (inventory.InventoryType())
			{
				case InventoryType.BACKPACK:
				case InventoryType.EQUIPMENT:
					Inventory origin;
					if (inventory.InventoryType() == InventoryType.BACKPACK)
					{
						origin = ObjectManagerHub.Instance.InventoryManager.EquipInventory();
					}
					else
					{
						origin = ObjectManagerHub.Instance.InventoryManager.GetInventory();
					}

					// The move happens only when the origin holds at least one unit, and the item
					// is removed from the origin before it is added to the destination.
					if (origin.Contains(item, 1))
					{
						bool foundItem = origin.RemoveItem(item, 1, false);
						bool itemMoved = inventory.AddItem(item, 1, false);
					}
					break;
				default:
					// Inventory types other than backpack and equipment are only logged, and
					// nothing moves.
					Util.Logger.LogWarning("Unexpected inventory type", LoggerCategory.NO_CATEGORY);
					break;
			}

		}

		public static bool IsNotChest(Item item)
		{
			// Returns false only for the CHEST item type.
			switch (item.itemType)
			{
				case ITEM_TYPE.CHEST:
					return false;
				default:
					return true;
			}
		}

		public static void TryEquipItem(Item item, Inventory inventory, Common.Hero.ITEM_SLOT slot = Hero.ITEM_SLOT.NONE)
		{
			EquipableItem equipableItem;

			// Compatible equipables are equipped through TryEquip. An incompatible offhand item
			// may trigger a mixing popup, and other incompatible equipables do nothing.
			// Non-equipable items only have compatibleWithPlayer called.
			switch (item.itemType)
			{
				case ITEM_TYPE.EQUIPABLE:
					equipableItem = (EquipableItem)item;
					EquipableItem[] equippedItems = ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetEquippedItems();
					if (equipableItem != null)
					{
						if (!equipableItem.compatibleWithPlayer(inventory, slot))
						{
							RecipeBlueprint recipe = equipableItem.ItemRecipeBlueprint();
							EQUIPABLE_ITEM_TYPE type = equipableItem.ItemEquipType();
							if (type == EQUIPABLE_ITEM_TYPE.OFFHAND)
							{
								// The popup path runs when the right hand is empty or its weapon
								// cannot show its mesh as this left-hand item.
								if (equippedItems[(int)Hero.ITEM_SLOT.RIGHTHAND] == null ||
								    !WeaponInfo.IsRightHandMeshAsLeftHand(equippedItems[(int)Hero.ITEM_SLOT.RIGHTHAND], equipableItem))
								{
									switch (recipe.type)
									{
										case RECIPE_TYPE.JEWLERY:
											// Only MOJO and QUIVER jewelry get a message; other
											// jewelry types fail silently.
											switch (recipe.jewelryAttributes.jewelryType)
											{
												case JEWLERY_TYPE.MOJO:
												case JEWLERY_TYPE.QUIVER:
													EquipMixingMessage(recipe.jewelryAttributes.jewelryType.ToString());
													break;
											}
											break;
										case RECIPE_TYPE.ARMOR:
											EquipMixingMessage(recipe.type.ToString());
											break;
									}
								}
							}
						}
						else
						{
							equipableItem.TryEquip(inventory, slot);
						}
					}
					break;
				default:

					bool result = item.compatibleWithPlayer(inventory);
					break;
			}
		}

		/// <summary>
		/// Opens generic popup to describe item missing mixing item
		/// </summary>
		private static void EquipMixingMessage(string missingItem)
		{
			string title = Constant.Localization.UNABLE_TO_EQUIP_THIS_ITEM;
			// The missing item name is lowercased before it is placed in the localized
			// description.
			string body = String.Format(Constant.Localization.EQUIP_MIXING_DESCRIPTION, missingItem.ToLower());
			// Shows a generic dialog with a single OK button.
			GameObject popup = PopUpUtil.ShowPopUp(title, body, null, String.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
		}


		public static string GetDamageTypeText(Game.Core.DamageType damageType)
		{
			// Returns the lowercased enum name of the damage type.
			return string.Format("{0}", damageType.ToString().ToLower());
		}

		public static bool IsWeaponItem(EquipableItem equipableItem)
		{
			// True only when the item can dual wield and its weapon type is primary
			// dual-wieldable; otherwise false.
			bool result = false;
			if (equipableItem.ItemCanDualWield())
				result = WeaponInfo.IsPrimaryDualWieldable(equipableItem.GetWeaponType());
			return result;
		}

		//Adds the renderable items held in the backpack to the icon cache,
		//the first slots with high priority, iconRenderer must not be null
		public static void CacheInventoryIcons(IconRendering.IconCache iconRenderer)
		{
			// Counts slot positions, not items, so the first 26 positions give High priority even
			// if some are empty. Renderable items after that get Medium, and items that are not
			// IRenderableIcon are skipped.
			int itemBufferCount = 0;
			foreach (InventorySlot slot in ObjectManagerHub.Instance.InventoryManager.GetInventory().slots)
			{
				if (!slot.IsEmpty())
				{
					if (slot.GetItem() as IRenderableIcon != null)
					{
						if (itemBufferCount < iconCount)
						{
							iconRenderer.AddIcon((IRenderableIcon)slot.GetItem(), IconCache.Priority.High);
						}
						else
						{
							iconRenderer.AddIcon((IRenderableIcon)slot.GetItem(), IconCache.Priority.Medium);
						}
					}
				}
				itemBufferCount++;
			}
		}
	}
}
