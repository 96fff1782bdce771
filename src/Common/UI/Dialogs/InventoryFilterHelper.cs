/*
 * Fills the sub filter lists for the hero, weapon, armor and jewelry modes: each entry appends its
 * label to items and its enum value to enumItems in step, so the same index gives an entry's text
 * and its value.
 */
using Common.Hero;
using Common.Item;
using Common.Util;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The sub filters of the filter modes: each entry's label beside the value it filters by.
	/// </summary>
	public partial class InventoryFilterHelper
	{
		private void AddHeroSubFilterItems()
		{
			// Only these three classes are listed, in this fixed order.
			foreach (Class heroClass in new Class[] { Class.warrior, Class.rogue, Class.mage })
			{
				items.Add(AttributeUtil.GetHeroClassName(heroClass));
				enumItems.Add(heroClass);
			}
		}

		private void AddWeaponSubFilterItems()
		{
			foreach (WEAPON_TYPE type in System.Enum.GetValues(typeof(WEAPON_TYPE)))
			{
				// NONE is left out for weapons only; armor and jewelry list every value, in
				// Enum.GetValues order, which is ascending by numeric value.
				if (type != WEAPON_TYPE.NONE)
				{
					items.Add(AttributeUtil.GetWeaponTypeName(type));
					enumItems.Add(type);
				}
			}
		}

		private void AddArmorSubFilterItems()
		{
			foreach (ARMOR_TYPE type in System.Enum.GetValues(typeof(ARMOR_TYPE)))
			{
				items.Add(AttributeUtil.GetArmorTypeName(type));
				enumItems.Add(type);
			}
		}

		private void AddJewelrySubFilterItems()
		{
			foreach (JEWLERY_TYPE type in System.Enum.GetValues(typeof(JEWLERY_TYPE)))
			{
				items.Add(AttributeUtil.GetJewelryTypeName(type));
				enumItems.Add(type);
			}
		}
	}
}
