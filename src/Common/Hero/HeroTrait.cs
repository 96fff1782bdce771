using Common.Type;

namespace Common.Hero
{
	/// <summary>
	/// A trait of a hero, made from its blueprint; Init gives it the hero's data for it and its
	/// 1-based position among the hero's traits.
	/// </summary>
	public abstract class HeroTrait : TypeBase
	{
		protected HeroTraitBlueprint blueprint;

		private HeroTraitData data;

		private int position;

		protected HeroTrait(HeroTraitBlueprint blueprint) : base(blueprint.id, blueprint.idString)
		{
			this.blueprint = blueprint;
		}

		public void Init(HeroTraitData data, int position)
		{
			this.data = data;
			this.position = position;
		}

		public HeroTraitCategory GetCategory()
		{
			return blueprint.category;
		}

		public bool IsUnlocked()
		{
			return data != null && data.unlocked;
		}

		public float GetMultiplier()
		{
			return blueprint.multiplier;
		}

		/// <summary>
		/// The hero level that opens the trait: the level of the hero levels' table that unlocks
		/// the trait pool of its position.
		/// </summary>
		public int GetLevelToUnlock()
		{
			return Common.ObjectManager.ObjectManagerHub.Instance.Static.HeroXp.GetLevelIdForTraitPool(position);
		}

		/// <summary>
		/// The gold the unlock costs.
		/// </summary>
		public int GetUnlockCost()
		{
			return blueprint.unlockCost;
		}
	}

	public class ItemTrait : HeroTrait
	{
		public ItemTrait(HeroTraitBlueprint blueprint) : base(blueprint)
		{
		}

		public Common.Item.ITEM_EFFECT_TYPE GetEffectType()
		{
			return blueprint.effectType;
		}
	}

	public class WeaponTrait : HeroTrait
	{
		public WeaponTrait(HeroTraitBlueprint blueprint) : base(blueprint)
		{
		}

		public Common.Item.WEAPON_TYPE GetWeaponType()
		{
			return blueprint.weaponType;
		}
	}

	public class ArmorTrait : HeroTrait
	{
		public ArmorTrait(HeroTraitBlueprint blueprint) : base(blueprint)
		{
		}

		public Common.Item.ARMOR_TYPE GetArmorType()
		{
			return blueprint.armorType;
		}
	}

	public class DamageTrait : HeroTrait
	{
		public DamageTrait(HeroTraitBlueprint blueprint) : base(blueprint)
		{
		}

		public Game.Core.DamageType GetDamageType()
		{
			return blueprint.damageType;
		}
	}
}
