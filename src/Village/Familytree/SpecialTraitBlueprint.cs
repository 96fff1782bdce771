/*
 * Blueprint of a special trait. Its type decides whether itemEffectType, damageType or tag is
 * used, amount gives the value, and path_id names the owning path.
 */
using Blueprint.Factory;

using Common.Item;
using Game.Core;
using System;
using Common.ObjectManager;

namespace Village.Familytree
{

	[System.Serializable]
	public class SpecialTraitBlueprint : BlueprintBase
	{
		public SpecialTraitType type;
		public ITEM_EFFECT_TYPE itemEffectType;
		public DamageType damageType;
		public String tag;
		
		public float amount;
		
		public int path_id;
		
	}
	
}
