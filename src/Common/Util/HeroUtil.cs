/*
 * Static helpers that turn hero state into values the UI and crafting use, such as stats by effect
 * type, names, quality labels and sprites. Others act on shared game state through
 * ObjectManagerHub.Instance: they check keep capacity, register acquired heroes with a popup, and
 * queue equipped-item icons into an IconCache. The hub's managers must therefore be set up before
 * these are called.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Common.ObjectManager;
using Common.Item;
using Common.Hero;
using Common.EventManagement;

using Village.UI;
using Village.Crafting;
using Village.Buildings;

using IconRendering;

using Helpers;

namespace Common.Util {

	using Hero = Common.Hero.Hero;

	public class HeroUtil {

		/// <summary>
		/// Used as indexes into the array from GetEquippedItems, so that array must have at least
		/// 11 entries.
		/// </summary>
		private const int WEAPON_SLOT = 9;
		private const int OFFHAND_SLOT = 10;
		
		public static float GetEffectValue( Hero pHero, ITEM_EFFECT_TYPE pITEM_EFFECT_TYPE ) {
			
			// Core stats come from the hero's totals. Regen types pass the hero's default regen
			// rate to GetTotalEffectValue, while dodge and any unlisted type pass 0.
			switch( pITEM_EFFECT_TYPE ) {
				
				case ITEM_EFFECT_TYPE.STRENGTH:					
					return pHero.TotalStrength;
				
				case ITEM_EFFECT_TYPE.INTELLECT:					
					return pHero.TotalIntellect;
				
				case ITEM_EFFECT_TYPE.DEXTERITY:					
					return pHero.TotalDexterity;	
		
				case ITEM_EFFECT_TYPE.HEALTH:					
					return pHero.TotalHealth;		
					
				case ITEM_EFFECT_TYPE.MANA:					
					return pHero.TotalMana;
					
				case ITEM_EFFECT_TYPE.HEALTH_REGEN:					
					return pHero.GetTotalEffectValue( pITEM_EFFECT_TYPE, Hero.HEALTH_REGEN_RATE_DEFAULT );
					
				case ITEM_EFFECT_TYPE.MANA_REGEN:					
					return pHero.GetTotalEffectValue( pITEM_EFFECT_TYPE, Hero.MANA_REGEN_RATE_DEFAULT );
					
				case ITEM_EFFECT_TYPE.CRIT_CHANCE:					
					return pHero.CriticalStrikeChance;
					
				case ITEM_EFFECT_TYPE.CRIT_DAMAGE:					
					return pHero.CriticalStrikeDamage;	
					
				case ITEM_EFFECT_TYPE.DODGE_CHANCE:					
					return pHero.GetTotalEffectValue( pITEM_EFFECT_TYPE, 0f );	
					
				// Armor reads BaseDamageResistance rather than an effect total.
				case ITEM_EFFECT_TYPE.ARMOR:					
					return pHero.BaseDamageResistance;
												
				default:
					return pHero.GetTotalEffectValue( pITEM_EFFECT_TYPE, 0f );
			}
		}

		/// <summary>
		/// This is to identify what weapon to use when crafting
		/// based on the current combat hero and if they have a weapon
		/// equipped.
		/// </summary>
		/// <returns>The hero weapon.</returns>
		public static string GetEquippedItemName( Hero pHero ) {

			// A null hero yields an empty string.
			string weapon = string.Empty;

			if( pHero != null ) {

				EquipableItem[] equips = pHero.GetEquippedItems();
				// The weapon slot is checked first and the offhand only as a fallback, and each
				// only counts when its item ContainsSlotAffinity. With neither, a fixed
				// string-table text is returned.
				if( equips[ WEAPON_SLOT ] != null && equips[ WEAPON_SLOT ].ContainsSlotAffinity() ) {
					weapon = equips[ WEAPON_SLOT ].GetDisplayName();
				}
				else if( equips[ OFFHAND_SLOT ] != null && equips[ OFFHAND_SLOT ].ContainsSlotAffinity() ) {
					weapon = equips[ OFFHAND_SLOT ].GetDisplayName();
				}
				else {
					weapon = StringTable.GetString2( 15056 );
				}
			}
			return weapon;
		}

		public static string GetQualityLabel( int pLevel ) {

			return LocaUtil.Get( QualityUtil.GetQualityKey( GetQualityForLevel( pLevel ) ) );
		}

		/// <summary>
		/// Given the int quality, retrieved from the conitnue/weapon blueprint.
		/// get the enum.
		/// </summary>
		/// <returns>The quality.</returns>
		/// <param name="pQuality">P quality.</param>
		public static ITEM_QUALITY GetQualityForLevel( int pQuality ) {
				
			// Shifts the value to zero-based and clamps negatives. So 0 or 1 gives COMMON, 3 gives
			// RARE, 4 gives EPIC, and 5 or more falls through to LEGENDARY.
			pQuality = Math.Max( 0, pQuality - 1 );
			ITEM_QUALITY quality = ITEM_QUALITY.LEGENDARY;
			switch( pQuality ) {
				
				case 0: quality = ITEM_QUALITY.COMMON; break;
				case 1: quality = ITEM_QUALITY.UNCOMMON; break;
				case 2: quality = ITEM_QUALITY.RARE; break;
				case 3: quality = ITEM_QUALITY.EPIC; break;
			}
			return quality;
		}

		/// <summary>
		/// Determines whether the keep has room for the given number of additional heroes.
		/// </summary>
		/// <returns><c>true</c> if the additional heroes fit; otherwise, <c>false</c>.</returns>
		/// <param name="pAdditionalCount">P additional count.</param>
		public static bool HasHeroCapacity( int pAdditionalCount = 1 ) {
			
			// The keep's current level value is the hero cap. For example, a cap of 5 with 4 alive
			// heroes allows 1 more but not 2.
			int maxCount = (int)ObjectManagerHub.Instance.BuildingManager.GetBuilding( BUILDING_IDs.KEEP ).GetCurrentLevel().value;
			int actualCount = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes().Count;
			return ( actualCount + pAdditionalCount ) <= maxCount;
		}

		public static Hero CreateSilentHero() {
			
			// Creates a level-1 hero with a fixed appearance seed, an empty build and no equipped
			// items.
			Hero hero = new SilentHero( new HeroData(){ 
				
				level = 1, 
				appearanceSeed = 1010101010,
				build = new Game.Skill.BuildData(),
				equippedItems = new string[0]	
			});
			return hero;
		}
		
		public static void AddAcquiredHero( AquiredHeroData aquiredHeroData ) {

			// The hero joins the manager before the popup shows.
			ObjectManagerHub.Instance.HeroManager.AddHero( aquiredHeroData.Hero );
			ShowAcquiredHeroPopup( aquiredHeroData );
		}
		
		public static void ShowAcquiredHeroPopup( AquiredHeroData aquiredHeroData ) {
			
			GameObject popup = ObjectManagerHub.Instance.DialogManager.ShowDialog<AquiredHeroDataContainer, AquiredHeroData>( DIALOG_TYPE.AQUIRED_HERO_POPUP, aquiredHeroData, null, string.Empty, false );
		}

		public static string GetClassName( Class pClass ) {
			// The class name is lowercased and put into a string-table format string;
			// SetRecipeClassSprite uses the result as a sprite name.
			return string.Format( StringTable.GetString2( 15089 ), pClass.ToString().ToLower() );
		}

		public static void SetRecipeClassSprite( RecipeBlueprint pBlueprint, UISprite pSprite) {

			if( pBlueprint != null ) {

				List<Class> categories =  HeroEquipper.GetClassesForRecipe( pBlueprint );
				// The sprite is shown only when the recipe maps to exactly one class. No class,
				// several classes or a null blueprint hides it.
				if( categories.Count == 1 ) {
					pSprite.gameObject.SetActive(true);
					pSprite.spriteName = GetClassName( categories[0] );

				}
				else {
					pSprite.gameObject.SetActive(false);
				}
			}
			else {
				pSprite.gameObject.SetActive(false);
			}
		}

		/// <param name="pIconCache">P icon cache.</param>
		public static void CacheHeroEquipmentIcons( IconCache pIconCache ) {
			
			ObjectManager.ObjectManagerHub om =  ObjectManager.ObjectManagerHub.Instance;
			HeroManager hm = om.HeroManager;
			Hero current = hm.GetActiveHero();
			
			ObjectManager.ObjectManagerHub o =  ObjectManager.ObjectManagerHub.Instance;
			HeroManager m = o.HeroManager;
			List< Hero > hh = m.GetAliveHeroes();
			
			// Every non-null equipped item of each alive hero that implements IRenderableIcon is
			// queued.
			foreach( Hero h in hh ) {
				
				EquipableItem[] equips = h.GetEquippedItems();
				foreach( EquipableItem equip in equips ){
					
					if( equip != null ) {
						
						IRenderableIcon icon = equip as IRenderableIcon;
						if( icon != null ) {
							
							if( current != null ) {
								
								int heroLevel = h.GetLevel();
								int currentHeroLevel = current.GetLevel();
								// Priority is High when this hero's level equals the active hero's
								// level, otherwise Low. With no active hero, every icon is Low.
								if( heroLevel == currentHeroLevel ) { // is current hero
									
									pIconCache.AddIcon( equip, IconCache.Priority.High );
								}
								else {
									
									pIconCache.AddIcon( equip, IconCache.Priority.Low );
								}
							}
							else {
								
								pIconCache.AddIcon( equip, IconCache.Priority.Low );
							}
						}
					}
				}
			}
		}
	}
}
