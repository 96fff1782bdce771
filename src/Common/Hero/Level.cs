/*
 * Holds one hero level's stat values and sums per-level bonuses into a running total, with each
 * level's class attribute going to the class's main stat.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using Blueprint.Factory;

using Common.Util;
using Common.ObjectManager;

namespace Common.Hero {
	
	[Serializable]
	public class Level : BlueprintBase {

		public ObscuredInt required_xp;
		public ObscuredInt strength;
		public ObscuredInt dexterity;
		public ObscuredInt intellect;
		public ObscuredInt mana;
		public ObscuredInt hitpoints;
		public ObscuredInt class_attribute;
		public ObscuredInt unlock_trait_pool;
		
		public void AddLevelBonuses( Level pData, Class pClass ) {

			// Each ObscuredInt is cast to int for the addition, and the sum is assigned back as an
			// ObscuredInt.
			strength   = ((int)strength)  + ((int)pData.strength);
			intellect  = ((int)intellect) + ((int)pData.intellect);
			dexterity  = ((int)dexterity) + ((int)pData.dexterity);
			mana       = ((int)mana) + ((int)pData.mana);
			hitpoints  = ((int)hitpoints) + ((int)pData.hitpoints);
			ApplyClassBonus( pClass, (int)pData.class_attribute);
		}
		
		/// <summary>
		/// Mage gains intellect, rogue gains dexterity and warrior gains strength; any other class
		/// value gets no bonus. For example, amount 3 on a mage raises intellect by 3.
		/// </summary>
		private void ApplyClassBonus(Class pClass, int amount) {
			
			switch(pClass) {
			case Class.mage: intellect = ((int)intellect) + amount; break;
			case Class.rogue: dexterity = ((int)dexterity) + amount; break;
			case Class.warrior: strength = ((int)strength) + amount; break;
			
			}
		}
	}
}
