using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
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
		/// The item fits the slot when the slot is one its kind is worn in (any such slot for
		/// NONE).
		/// </summary>
		public override bool compatibleWithPlayer(Inventory inventory, ITEM_SLOT slot = ITEM_SLOT.NONE)
		{
			return slot == ITEM_SLOT.NONE || ItemUtil.GetEquipSlots(ItemEquipType(), ItemCanDualWield()).Contains(slot);
		}
	}
}
