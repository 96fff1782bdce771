/*
 * Maps hero traits to display text and colors. DescriptionForHeroTrait reads the trait id as a
 * different enum depending on hero level and returns its localized name. Each color getter picks
 * one of several three-entry palettes and indexes it by trait type through GetTraitColor.
 */
using UnityEngine;
using Common.Util;
using Game.Core;
using Common;
using Common.Item;
using Game;
using Common.Type;



namespace Common.Util{
	public class TraitUtil : MonoBehaviour { 


		/// <summary>
		/// Level 1 reads the id as an armor type, 2 and 3 as an item effect, 4 as a weapon type and
		/// 5 as a damage type, each converted with EnumFor. Any other level gives an empty string.
		/// </summary>
		public static string DescriptionForHeroTrait(int heroLevel, int traitId){ 
			// The -1 check runs before the level switch, so it yields the no-trait text at every
			// level.
			if(traitId == -1){
				return LocaUtil.GetText(LocaUtil.LOC_KEY_COMMON + "no_trait");	
			} 

			switch(heroLevel){ 
			
				case 1: 
				return AttributeUtil.GetArmorTypeName(traitId.EnumFor<ARMOR_TYPE>());

				case 2: 
				case 3: 
				return AttributeUtil.GetItemEffectName(traitId.EnumFor<ITEM_EFFECT_TYPE>());


				case 4: 
				return AttributeUtil.GetWeaponTypeName(traitId.EnumFor<WEAPON_TYPE>());

				case 5: 
				return AttributeUtil.GetDamageTypeName(traitId.EnumFor<DamageType>());

		
			}

			return string.Empty;
		}

		/// <summary>
		/// Each palette holds three colors, one per trait type 0 to 2, in the same order across
		/// arrays.
		/// </summary>
		private static Color[] colSel = new Color[]{ 
			ColorUtil.FromRgb(255, 75, 32),
			ColorUtil.FromRgb(145, 200, 89),
			ColorUtil.FromRgb(60, 161, 225),

		};
		private static Color[] colFill = new Color[]{ 
			ColorUtil.FromRgb(82, 31, 19),
			ColorUtil.FromRgb(72, 105, 39),
			ColorUtil.FromRgb(44, 87, 124),
			
		};

		private static Color[] colOuter = new Color[]{ 
			ColorUtil.FromRgb(88,12,5),
			ColorUtil.FromRgb(39,53,31),
			ColorUtil.FromRgb(48,93,148),
			
		};

		private static Color[] colIcon = new Color[]{ 
			ColorUtil.FromRgb(255, 75, 32),
			ColorUtil.FromRgb(145, 200, 89),
			ColorUtil.FromRgb(98, 194, 255),
			
		};
		
		private static Color[] header = new Color[]{ 
			ColorUtil.FromRgb(197, 38, 0, 107),
			ColorUtil.FromRgb(90, 138, 42, 107),
			ColorUtil.FromRgb(60, 161, 225, 107),
			
		};
		
		private static Color[] column = new Color[]{ 
			ColorUtil.FromRgb(58,19,9),
			ColorUtil.FromRgb(29,21,7),
			ColorUtil.FromRgb(15,60,99),
			
		};



		/// <summary>
		/// Static initializers run in declaration order, so colSel and colIcon must stay above the
		/// arrays that copy their first entries.
		/// </summary>
		private static Color[] smallInner = new Color[]{ 
			colSel[0],
			ColorUtil.FromRgb(202,255,159),
			ColorUtil.FromRgb(156,216,255),
			
		};
		
		private static Color[] mediumInner = new Color[]{ 
			colIcon[0],
			ColorUtil.FromRgb(91,135,47,185),
			ColorUtil.FromRgb(21,101,152,217),
			
		};

		/// <summary>
		/// Reads the same palette as GetIconColor.
		/// </summary>
		public static Color GetSelectionColor(int type){ 
			return GetTraitColor(type, colIcon);
		} 

		public static Color GetHeaderBgColor(int type){ 
			return GetTraitColor(type, header);
		} 

		public static Color GetInnerFill(int type){ 
			return GetTraitColor(type, colSel);
		} 

		public static Color GetFill(int type){ 
			return GetTraitColor(type, colFill);
		} 

		public static Color GetConnectorColor(int type){ 
			return GetTraitColor(type, column);
		} 

		public static Color GetOuterFill(int type){ 
			return GetTraitColor(type, colOuter);
		} 

		public static Color GetIconColor(int type){ 
			return GetTraitColor(type, colIcon);
		} 

		public static Color GetSmallInnerColor(int type){ 
			return GetTraitColor(type, smallInner);
		} 

		public static Color GetMediumInnerColor(int type){ 
			return GetTraitColor(type, mediumInner);
		} 

		/// <summary>
		/// There is no bounds check, so a type below 0 or above 2 throws IndexOutOfRangeException;
		/// GetFill(1), for example, returns colFill[1].
		/// </summary>
		public static Color GetTraitColor(int type, Color[] colors){ 
			return colors[type];
		} 

		
	}
} 
