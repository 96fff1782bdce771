using System.Collections.Generic;
using Common.EventManagement;
using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using Village.Crafting;

namespace Common.Item
{
	/// <summary>
	/// A crafted item a hero wears: made from its CraftedItemData, its kind and weapon type come
	/// from the recipe it was crafted with.
	/// </summary>
	public class EquipableItem : Item, IRenderableIcon
	{
		public CraftedItemData craftedItemData;

		public EquipableItem(CraftedItemData data)
			: base(data.blueprintID, ITEM_TYPE.EQUIPABLE)
		{
			craftedItemData = data;
		}

		public string GetUID()
		{
			return craftedItemData.GUID;
		}

		public CraftedItemData GetCraftedData()
		{
			return craftedItemData;
		}

		public string GetDisplayName()
		{
			return GetName();
		}

		/// <summary>
		/// Whether the item is a weapon, the one kind a hand slot is made for.
		/// </summary>
		public bool ContainsSlotAffinity()
		{
			return ItemEquipType() == EQUIPABLE_ITEM_TYPE.WEAPON;
		}

		/// <summary>
		/// The item as the game server names a unique item: its crafted data.
		/// </summary>
		public JObject ToJson()
		{
			return JObject.FromObject(craftedItemData, JSONUtil.Settings);
		}

		public RecipeBlueprint ItemRecipeBlueprint()
		{
			return (RecipeBlueprint)ObjectManagerHub.Instance.Static.RecipeFactory.GetBlueprint(craftedItemData.blueprintID);
		}

		public override string idString
		{
			get
			{
				RecipeBlueprint recipe = ItemRecipeBlueprint();
				return recipe != null ? recipe.idString : string.Empty;
			}
		}

		public EQUIPABLE_ITEM_TYPE ItemEquipType()
		{
			return ItemRecipeBlueprint().equipableItemType;
		}

		/// <summary>
		/// NONE for an item that is no weapon.
		/// </summary>
		public WEAPON_TYPE GetWeaponType()
		{
			RecipeBlueprint recipe = ItemRecipeBlueprint();
			return recipe.type == RECIPE_TYPE.WEAPON && recipe.weaponAttributes != null ? recipe.weaponAttributes.weaponType : WEAPON_TYPE.NONE;
		}

		/// <summary>
		/// The damage type rolled for a crafted weapon.
		/// </summary>
		public Game.Core.DamageType GetDamageType()
		{
			return craftedItemData.weaponAttributes.damageType;
		}

		/// <summary>
		/// The base damage range of the weapon's recipe.
		/// </summary>
		public MinMaxRange GetDamageRange()
		{
			return ItemRecipeBlueprint().weaponAttributes.baseDamageRange;
		}

		/// <summary>
		/// A one-handed weapon can be wielded beside another.
		/// </summary>
		public bool ItemCanDualWield()
		{
			return ItemEquipType() == EQUIPABLE_ITEM_TYPE.WEAPON && !WeaponInfo.IsTwoHanded(GetWeaponType());
		}

		/// <summary>
		/// The ids of the gems in the item's sockets, -1 for an empty socket.
		/// </summary>
		public int[] GetGemIDs()
		{
			SlotGem[] sockets = craftedItemData.gemSlots ?? new SlotGem[0];
			int[] ids = new int[sockets.Length];
			for (int i = 0; i < sockets.Length; i++)
			{
				ids[i] = sockets[i] != null ? sockets[i].id : -1;
			}
			return ids;
		}

		/// <summary>
		/// A crafted item sells for half the gold its recipe costs.
		/// </summary>
		public override int GetSellValue()
		{
			int gold = 0;
			foreach (Common.Material.Currency cost in ItemRecipeBlueprint().currencies)
			{
				gold += cost.id == CURRENCY_IDs.GOLD ? cost.amount : 0;
			}
			return gold / 2;
		}

		/// <summary>
		/// All the effects the item gives its wearer: its base, random and legendary effects.
		/// </summary>
		public ItemEffect[] GetEffects()
		{
			List<ItemEffect> effects = new List<ItemEffect>();
			effects.AddRange(craftedItemData.baseItemEffects ?? new List<ItemEffect>());
			effects.AddRange(craftedItemData.randomItemEffects ?? new List<ItemEffect>());
			effects.AddRange(craftedItemData.legendaryItemEffects ?? new List<ItemEffect>());
			return effects.ToArray();
		}

		/// <summary>
		/// Equips the item from the inventory on the active hero, into the slot (the slot its kind
		/// goes to for NONE): what the slot held, and the left hand's item that a two-handed weapon
		/// displaces, go into the inventory. A refused item stays where it is (a warning or the
		/// item-mixing message tells why); the game server is told the hero's new equipment.
		/// </summary>
		public bool TryEquip(Inventory inventory, ITEM_SLOT slot = ITEM_SLOT.NONE)
		{
			Hero.Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			if (hero == null || !inventory.Contains(this, 1))
			{
				return false;
			}
			if ((slot != ITEM_SLOT.NONE && !compatibleWithPlayer(inventory, slot)) || HeroEquipper.ResolveEquipSlot(hero, this, slot) == ITEM_SLOT.NONE)
			{
				return false;
			}
			inventory.RemoveItem(this, 1, false);
			foreach (EquipableItem displaced in HeroEquipper.GetDisplacedItems(hero, this, slot))
			{
				if (displaced != null)
				{
					inventory.AddItem(displaced, 1, false);
				}
			}
			Events.Instance.Dispatch(new HeroEvent(HERO_EVENT_TYPE.EQUIP, this));
			SendEquipment(hero);
			return true;
		}

		/// <summary>
		/// Takes the item off the active hero into the inventory; false (and nothing changes) when
		/// the hero does not wear it or the inventory has no room.
		/// </summary>
		public bool Unequip(Inventory inventory)
		{
			Hero.Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			int slot = hero == null ? -1 : System.Array.FindIndex(hero.GetEquippedItems(), worn => worn != null && worn.GetUID() == GetUID());
			if (slot < 0)
			{
				return false;
			}
			if (!inventory.hasEnoughInventorySpace())
			{
				PopUpUtil.ShowLocalizedWarning();
				return false;
			}
			hero.Unequip((ITEM_SLOT)slot, true, false);
			inventory.AddItem(this, 1, false);
			Events.Instance.Dispatch(new HeroEvent(HERO_EVENT_TYPE.UNEQUIP, this));
			SendEquipment(hero);
			return true;
		}

		/// <summary>
		/// Tells the game server what the hero wears now (item/equip: the hero's id and the GUIDs of
		/// its items by slot); the server moves the items between the backpack and the hero.
		/// </summary>
		private static void SendEquipment(Hero.Hero hero)
		{
			JObject payload = new JObject();
			payload.Add("id", hero.GetID());
			payload.Add("equippedItems", new JArray(hero.getHeroData().equippedItems));
			GameServer.Send("item/equip", payload, null, RequestType.Normal, null);
		}

		/// <summary>
		/// The item fits the slot when the slot is one its kind is worn in (any such slot for
		/// NONE).
		/// </summary>
		public override bool compatibleWithPlayer(Inventory inventory, ITEM_SLOT slot = ITEM_SLOT.NONE)
		{
			return slot == ITEM_SLOT.NONE || ItemUtil.GetEquipSlots(ItemEquipType(), ItemCanDualWield()).Contains(slot);
		}
	}
}
