/*
 * One family tree path: it builds its special traits from the blueprint, takes server state
 * through ApplyData, and acts as an upgradeable creatable paid in souls. ApplyData unlocks traits
 * according to the upgrades spent, remembers the first trait still locked and rebuilds the
 * one-entry cost list. An upgrade runs SendUpgradeRequest first. TryParseResponse then stores the
 * new state and deducts the cost, and Execute applies that state and pushes the attribute bonus to
 * alive heroes.
 */
using Common.ObjectManager;
using Blueprint.Factory;

using System;
using System.Collections.Generic;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using Common.UI.Dialogs;
using Common.Item;
using Common.Hero;
using Common.Material;


namespace Village.Familytree
{
	public class TraitPath : CreateableFromMaterial, IMaterials
	{
		private TraitPathData pathData;
		private TraitPathBlueprint blueprint;
		private ITEM_EFFECT_TYPE attributeType;
		
		private SpecialTrait specialTrait;
		
		private TraitPathData newData;
		
		/// <summary>
		/// Static, so every path returns the same item and cubelet lists; only the currency list
		/// belongs to each path.
		/// </summary>
		private static List<Common.Material.Item> itemList = new List<Common.Material.Item>();
		private static List<Cubelet> cubeletList = new List<Cubelet>();
		
		#region IMaterials implementation
		List<Common.Material.Item> IMaterials.GetEquipables ()
		{
			return itemList;
		}
		
		/// <summary>
		/// Holds exactly one souls entry after RefreshCosts. GetCost and TryParseResponse read
		/// index 0, so they throw until ApplyData has run.
		/// </summary>
		private List<Currency> inUse = new List<Currency>();
		
		List<Currency> IMaterials.GetCurrencies ()
		{
			return inUse;
		}
		
		List<Cubelet> IMaterials.GetCubelets ()
		{
			return cubeletList;
		}
		#endregion

		
		
		
		private List<SpecialTrait> specialTraitList = new List<SpecialTrait>();
		
		public TraitPath(IBlueprint pathBlueprint)
		{
			blueprint = (TraitPathBlueprint) pathBlueprint;
			// Parses the blueprint attribute name without regard to case; an unknown name makes
			// Enum.Parse throw.
			attributeType = (ITEM_EFFECT_TYPE) System.Enum.Parse(typeof(ITEM_EFFECT_TYPE), blueprint.attribute, true);
			
			// Indexes start at 1 and follow the order of the blueprint's special_traits ids.
			int index = 1;
			
			foreach(int trait in blueprint.special_traits)
			{
				SpecialTrait trait2 = (SpecialTrait) ObjectManagerHub.Instance.Static.SpecialTraitFactory.GetInstance(trait);
				trait2.Index = index;
				specialTraitList.Add(trait2); 
				index++;
			}
			
		}

		public void ApplyData (TraitPathData pathData)
		{
			this.pathData = pathData;
			id = this.pathData.path_id;
			idString = blueprint.idString;
			
			int specialTraitPoints = pathData.upgrades_spent;
			
			int i = 0;
			int size = specialTraitList.Count;
			
			specialTrait = null;
			
			// Each trait costs upgrades_needed_for_strait points. With 7 spent, 3 needed and three
			// traits: 4 points remain after the first, which unlocks; 1 remains after the second,
			// which unlocks; -2 after the third leaves it locked and makes it the next locked
			// trait. Once the remainder goes negative the loop stops, so later traits are not
			// visited.
			for(;specialTraitPoints >= 0 && i < size ;i++)
			{
				specialTraitPoints -= blueprint.upgrades_needed_for_strait;
				SpecialTrait item = specialTraitList[i];
					item.SetUnlocked(specialTraitPoints >= 0);
					
				if (specialTrait == null)
				{
				
					if(!item.IsUnlocked())
					{
						specialTrait = item;
					} 
				} 
				
			}
			
			// The cost now follows price_of_next_upgrade from the data just applied.
			RefreshCosts();
		}
		
		public int GetPathId()
		{
			return pathData.path_id;
		}
		
		public int GetUpgradesSpent()
		{
			return pathData.upgrades_spent;
		}
		
		public int GetPriceOfNextUpgrade()
		{
			return pathData.price_of_next_upgrade;
		}
		
		public TraitPathData GetData()
		{
			return pathData;
		}

		public ITEM_EFFECT_TYPE GetEffectType()
		{
			return attributeType;
		}

		public TraitPathBlueprint GetBlueprint()
		{
			return blueprint;
		}
		
		public float GetTotalAttributeIncrease()
		{
			// Upgrades spent times the increase per upgrade, e.g. 5 * 2 = 10.
			return GetData().upgrades_spent * GetAttributeIncrease();
		}
		
		public float GetAttributeIncrease()
		{
			return GetBlueprint().attribute_increase;
		}
		
		public void ApplyAttributeBonuses()
		{
			ApplyEffectToHeroes();
		}
		
		public string GetName()
		{
			return LocaUtil.GetText(GetBlueprint().idString);
		}

		public void ApplyEffectToHeroes()
		{
			
			//apply stat change to all heroes
			List<Hero> heroes = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes();
			foreach( Hero hero in heroes)
			{
				// Each hero gets the increase of a single upgrade, cast to int, for the path's
				// attribute; other effect types change nothing.
				switch(GetEffectType())
				{
				case ITEM_EFFECT_TYPE.STRENGTH:
					hero.setBonusStrength((int)GetAttributeIncrease());
					break;
				
				case ITEM_EFFECT_TYPE.DEXTERITY:
					hero.setBonusDexterity((int)GetAttributeIncrease());
					break;
				
				case ITEM_EFFECT_TYPE.INTELLECT:
					hero.setBonusIntellect((int)GetAttributeIncrease());
					break;
				}
			}

			// A fresh hero list is requested after the bonuses are set.
			ObjectManagerHub.Instance.HeroManager.RequestHeroList();
		}

		public override void SendUpgradeRequest()
		{
			JObject json = new JObject();
			// Only the path id is sent; the server answer decides the new state.
			json.Add("path_id",GetPathId());
			Request req = GameServer.Send(ServerMessages.FAMILY_UPGRADE, json, ServerMatrixResponseParser, RequestType.Normal);

		}
		
		public override bool TryParseResponse (JObject result)
		{
			// The parsed data stays pending until Execute applies and clears it.
			newData = result.ToObject<TraitPathData>();
			if(newData != null)
			{
				// The soul price held in inUse is taken from the inventory as soon as the answer
				// parses.
				ObjectManagerHub.Instance.InventoryManager.GetCurrencies().TakeCurrency(inUse[0]);
				return true;
			}
			return false;
		}

		public override void Execute()
		{
			bool invChanged = ObjectManagerHub.Instance.InventoryManager.Raffle(this); 
			// Needs newData from a successful TryParseResponse, so Execute must follow one;
			// newData is cleared right after.
			ApplyData(newData);
			newData = null;
			
			ApplyAttributeBonuses();
			base.Execute();
		}
		
		public void RefreshCosts()
		{
			inUse.Clear();
			inUse.Add(new Currency( CURRENCY_IDs.SOULS, (int) GetData().price_of_next_upgrade));
		}

		public Currency GetCost()
		{
			return inUse[0];
		}
		
		public List<SpecialTrait> GetSpecialTraits()
		{
			return specialTraitList;
		}
		
		public bool HasLockedTrait()
		{
			// The locked trait is the first one ApplyData visited and left locked; it is null when
			// none was found.
			return specialTrait != null;
		}
		
		public SpecialTrait GetNextLockedTrait()
		{
			return specialTrait;
		}
	}
	
}
