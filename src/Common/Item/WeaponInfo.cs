namespace Common.Item
{
	/// <summary>
	/// The rules of wielding weapons: which are two-handed, which pair in the off hand.
	/// </summary>
	public static class WeaponInfo
	{
		/// <summary>
		/// The projectile a ranged weapon of the type shoots, for its damage type (e.g.
		/// "Projectile_Bow_Fire").
		/// </summary>
		public static string GetWeaponModel(WEAPON_TYPE type, Game.Core.DamageType damageType)
		{
			string name = type.ToString();
			return "Projectile_" + name.Substring(0, 1) + name.Substring(1).ToLower() + GetMeleeFunctionNameFromDamageType(damageType);
		}

		/// <summary>
		/// The name part of a damage type in the names of hit effects (e.g. "_Fire").
		/// </summary>
		public static string GetMeleeFunctionNameFromDamageType(Game.Core.DamageType damageType)
		{
			string name = damageType.ToString();
			return "_" + name.Substring(0, 1) + name.Substring(1).ToLower();
		}

		public static bool IsTwoHanded(WEAPON_TYPE type)
		{
			switch (type)
			{
			case WEAPON_TYPE.GREATAXE:
			case WEAPON_TYPE.GREATSWORD:
			case WEAPON_TYPE.GREATMACE:
			case WEAPON_TYPE.STAFF:
			case WEAPON_TYPE.BOW:
			case WEAPON_TYPE.CROSSBOW:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// The one-handed melee weapons, which may be wielded in both hands at once.
		/// </summary>
		public static bool IsPrimaryDualWieldable(WEAPON_TYPE type)
		{
			switch (type)
			{
			case WEAPON_TYPE.SWORD:
			case WEAPON_TYPE.AXE:
			case WEAPON_TYPE.MACE:
			case WEAPON_TYPE.DAGGER:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Whether the right hand's item and the left hand's can be worn together (an empty hand
		/// goes with anything; a two-handed weapon goes with nothing).
		/// </summary>
		public static bool CanWieldTogether(EquipableItem right, EquipableItem left)
		{
			if (right == null || left == null)
			{
				return true;
			}
			return !IsTwoHanded(right.GetWeaponType()) && !IsTwoHanded(left.GetWeaponType());
		}

		/// <summary>
		/// Whether the off-hand item is the one the right hand's weapon is used with: a quiver
		/// with a bow or crossbow, a mojo with a wand or staff; other off-hand items go with any.
		/// </summary>
		public static bool IsRightHandMeshAsLeftHand(EquipableItem right, EquipableItem left)
		{
			Village.Crafting.RecipeBlueprint recipe = left.ItemRecipeBlueprint();
			if (recipe.type != Village.Crafting.RECIPE_TYPE.JEWLERY || recipe.jewelryAttributes == null)
			{
				return true;
			}
			WEAPON_TYPE weapon = right.GetWeaponType();
			switch (recipe.jewelryAttributes.jewelryType)
			{
			case JEWLERY_TYPE.QUIVER:
				return weapon == WEAPON_TYPE.BOW || weapon == WEAPON_TYPE.CROSSBOW;
			case JEWLERY_TYPE.MOJO:
				return weapon == WEAPON_TYPE.WAND || weapon == WEAPON_TYPE.STAFF;
			default:
				return true;
			}
		}
	}
}
