/*
 * One special trait of a family tree path, built from its blueprint and unlocked by the owning
 * path's ApplyData. Unlocking applies the benefit at once. Hero effects are pushed to every alive
 * hero only once per instance, while a global modifier is set again on each unlock. ApplyToHero
 * adds the damage or percentage item effect to a single hero, and GetInfoText turns the blueprint
 * amount into a percentage for display.
 */
using Blueprint.Factory;

using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.Material;
using Game.Core;
using Common.Util;
using Common.UI.Dialogs;
using Common.Info;
using Common.Type;
using Common.Quest;

namespace Village.Familytree
{
	[System.Serializable]
	public class SpecialTrait : TypeBase, IInfo, IType
	{
		private bool unlocked;
		private SpecialTraitBlueprint blueprint;
		private UnlockSucceeded callback;
		
		/// <summary>
		/// Guards the push to all heroes, so repeated SetUnlocked(true) calls do not add the bonus
		/// to heroes twice.
		/// </summary>
		private bool appliedUnlock;
		
		public SpecialTrait(SpecialTraitBlueprint blueprint) : base(blueprint.id, blueprint.idString)
		{
			this.unlocked = false;
			this.blueprint = blueprint;
		}
		
		public delegate void UnlockSucceeded(bool success);
		
		/// <summary>
		/// Position within its path, counted from 1 by TraitPath.
		/// </summary>
		public int Index
		{
			get;
			set;
		}
		
		public int PathId
		{
			get
			{
				return blueprint.path_id;
			}
		}
		
		public void SetUnlocked(bool unlocked)
		{
			this.unlocked = unlocked;
			// Unlocking a trait whose type is not handled throws from ApplyBenefit; setting a
			// trait back to locked does not undo a benefit.
			if(unlocked)	ApplyBenefit();
		}
		
		public bool IsUnlocked()
		{
			return unlocked;
		}
		
		private void ApplyBenefit()
		{
			switch(blueprint.type)
			{
			default:
				throw new NotImplementedException("SpecialTraitType "+blueprint.type +  " is not a valid enum value");
			
			case Village.Familytree.SpecialTraitType.HeroItemEffect:
			case Village.Familytree.SpecialTraitType.DamageIncrease:
				if(!appliedUnlock)
				{
					List<Hero> heroes = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes();
					
					foreach(Hero hero in heroes)
					{
						ApplyToHero(hero);
						// Each hero's stats are recomputed right after its trait is added.
						hero.applyStats(true);
					}
					appliedUnlock = true;
				}
				break;
				
			case SpecialTraitType.GlobalModifier:
				// Not guarded by appliedUnlock, so this runs on every unlock.
				ObjectManagerHub.Instance.Logic.SetModifier(blueprint.tag, blueprint.amount);
				break;
			}
		}
		
		public void ApplyToHero(Hero hero)
		{
			// Global modifier traits fall to the default case and add nothing here.
			if(!IsUnlocked())	return;
			switch(blueprint.type)
			{
				case Village.Familytree.SpecialTraitType.DamageIncrease:
					hero.getHeroDamage().AddDamageOfType(blueprint.damageType, blueprint.amount);				
					break;
				
				case Village.Familytree.SpecialTraitType.HeroItemEffect:
					ItemEffect effect = new ItemEffect();
					effect.type = blueprint.itemEffectType;
					effect.value = blueprint.amount;
					// The amount is added as a percentage.
					effect.modifier = ITEM_EFFECT_MODIFIER.ADD_PERCENTAGE;
					hero.addItemEffect(effect);
					break;
					
				default:
					break;
			}
		}
		
		public InfoData GetInfoText()
		{
			float value = 0;
			
			// Picks the fraction to show: 1.2 gives 0.2, 0.1 stays 0.1, and 0.8 gives 1 - 0.8 =
			// 0.2.
			if(blueprint.amount > 1)
			{
				value = (blueprint.amount - 1);
			} else if(blueprint.amount < 0.25f)
			{
				value = blueprint.amount;
			} else
			{
				value = 1- (blueprint.amount);
			}
			
			string formated = this.GetTypeName() + LocaUtil.PERKS;
			// The fraction is scaled to percent plus a small offset before formatting, so 0.2
			// becomes 20.01.
			string mod = TextUtil.FormatFloatValue(value*100 + 0.01f);
			
			string infoText = LocaUtil.GetText(formated, "%", mod);
			
			InfoData data = new InfoData(LocaUtil.GetText(this.GetTypeName()), String.Empty, infoText, infoText);
			return data;
		}
	}
	
}
