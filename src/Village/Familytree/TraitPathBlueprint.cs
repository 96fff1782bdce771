/*
 * Path blueprint: attribute names an ITEM_EFFECT_TYPE, and upgrades_needed_for_strait counts the
 * upgrades each special trait needs.
 */
using Blueprint.Factory;
using Common.Item;
using System;

namespace Village.Familytree
{
	//Familytree item
	[System.Serializable]
	public class TraitPathBlueprint : BlueprintBase
	{
		public string attribute;
		public int attribute_increase;
		
		public int base_price;
		public float pricing_factor;
		
		public int upgrades_needed_for_strait;
		
		public int[] special_traits;
		
	}
	
}
