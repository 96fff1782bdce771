using System;
using System.Collections.Generic;

namespace Common.Item
{
	/// <summary>
	/// One crafted (unique) item as the server stores it: the recipe it was made from, its tier
	/// and look, its rolled effects and who made it. GUID names it everywhere else.
	/// </summary>
	[Serializable]
	public class CraftedItemData
	{
		public string GUID;
		public string creatorUsername;
		public int blueprintID;
		public float itemTier;
		/// <summary>The item's power rating, as the server rolled it.</summary>
		public float power;
		public int itemVariation;
		public List<ItemEffect> baseItemEffects = new List<ItemEffect>();
		public List<ItemEffect> randomItemEffects = new List<ItemEffect>();
		public List<ItemEffect> legendaryItemEffects = new List<ItemEffect>();
		public WeaponAttributes weaponAttributes;
		public SlotGem[] gemSlots = new SlotGem[0];
		public UniqueItemName uniqueItemName;
	}

	/// <summary>
	/// The rolled weapon values of a crafted weapon.
	/// </summary>
	[Serializable]
	public class WeaponAttributes
	{
		public float attackSpeed;
		public float baseDamage;
		public Game.Core.DamageType damageType;
	}

	/// <summary>
	/// One gem socket of a crafted item: the gem's item id, -1 when empty.
	/// </summary>
	[Serializable]
	public class SlotGem
	{
		public int id = -1;
	}

	/// <summary>
	/// The name parts a unique item is called by.
	/// </summary>
	[Serializable]
	public class UniqueItemName
	{
		public string prefix;
		public string suffix;
	}
}
