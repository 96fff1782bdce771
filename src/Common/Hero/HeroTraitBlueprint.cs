using System;
using Blueprint.Factory;
using Common.Item;
using Game.Core;

namespace Common.Hero
{
	/// <summary>
	/// A hero trait: its category, the type it raises (the one field its category reads) and the
	/// multiplier it gives.
	/// </summary>
	[Serializable]
	public class HeroTraitBlueprint : BlueprintBase
	{
		public HeroTraitCategory category;
		public ITEM_EFFECT_TYPE effectType;
		public WEAPON_TYPE weaponType;
		public ARMOR_TYPE armorType;
		public DamageType damageType;
		public float multiplier = 1f;
		/// <summary>
		/// The gold a hero pays to unlock the trait.
		/// </summary>
		public int unlockCost;
	}
}
