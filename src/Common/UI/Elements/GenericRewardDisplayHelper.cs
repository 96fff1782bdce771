/*
 * Extension methods that set up a GenericRewardDisplay's state machine and fill its widgets from a
 * GenericLoot. RefreshDisplay registers the GameObject modifier lists for each mode. After that,
 * one of the Set...Reward methods writes the icon, badge, name and amount text for that kind of
 * loot. For generic rewards, the icon's atlas can change: when the current atlas lacks the sprite,
 * the display's atlasSearchOrder is searched. ClearDisplay blanks both texts and the badge but
 * does not touch icons or atlas.
 */
using System;

using Common.Item;
using Common.Material;
using Common.Util;
using Common.UI.FSM;

using UnityEngine;

namespace Common.UI.Elements
{
	public static class GenericRewardDisplayHelper
	{
		public static void RefreshDisplay( this GenericRewardDisplay display )
		{
			// Registration runs in this order: Empty, then two lists under Mode.Item, then
			// Generic. SetupMaterialMode and SetupItemMode both pass Mode.Item, with the same
			// three objects in a different order.
			display.SetupEmptyMode();
			display.SetupMaterialMode();
			display.SetupItemMode();
			display.SetupGenericMode();
		}

		private static void SetupMaterialMode( this GenericRewardDisplay display )
		{
			// Only itemIcon gets the true flag here; icon and itemPowerBg use the default.
			display.stateMachine.AddStates((Enum)GenericRewardDisplay.Mode.Item
			                             , new StateModifier[]
			                             {
				GameObjectModifier.Create( display.itemIcon.gameObject, true ),
				GameObjectModifier.Create( display.icon.gameObject )
				,GameObjectModifier.Create( display.itemPowerBg.gameObject )
			});
		}
		
		private static void SetupItemMode( this GenericRewardDisplay display )
		{
			display.stateMachine.AddStates((Enum)GenericRewardDisplay.Mode.Item
			                             , new StateModifier[]
			                             {
				GameObjectModifier.Create( display.itemIcon.gameObject, true ),
				GameObjectModifier.Create( display.itemPowerBg.gameObject ) 
				,GameObjectModifier.Create( display.icon.gameObject )
			});
		}

		private static void SetupGenericMode( this GenericRewardDisplay display )
		{
			// This is the reverse of the item lists: icon carries the true flag, while itemIcon
			// and itemPowerBg use the default.
			display.stateMachine.AddStates((Enum)GenericRewardDisplay.Mode.Generic
			                             , new StateModifier[]
			                             {
				GameObjectModifier.Create( display.itemIcon.gameObject )
				,GameObjectModifier.Create( display.icon.gameObject, true ) 
				,GameObjectModifier.Create( display.itemPowerBg.gameObject )
			});	
		}

		private static void SetupEmptyMode( this GenericRewardDisplay display )
		{
			// Empty mode lists all five widgets through CreateFromArray, including badge and
			// genericAmount, which the other modes leave out.
			display.stateMachine.AddStates((Enum)GenericRewardDisplay.Mode.Empty
			                             , GameObjectModifier.CreateFromArray(
			                             	display.icon.gameObject
			                             	,display.itemIcon.gameObject
			                             	,display.badge.gameObject
			                             	,display.itemPowerBg.gameObject
			                             	,display.genericAmount.gameObject
			                              )
			                            );
		}

		public static void ClearDisplay( this GenericRewardDisplay display )
		{
			display.genericAmount.text = String.Empty;
			display.genericName.text = string.Empty;
			display.badge.Set( GenericLoot.BadgeType.None );
		}

		public static void SetItemReward( this GenericRewardDisplay display, GenericLoot loot )
		{
			display.itemIcon.Set( loot.GetItem() );
			display.ConfigureBadge( loot.GetBadgeType() );
			display.genericName.text = loot.GetItem().GetName();
			display.SetAmount( loot.amount );
		}
		public static void SetEquipableReward( this GenericRewardDisplay display, GenericLoot loot )
		{
			display.itemIcon.Set( loot.GetItem() );
			display.ConfigureBadge( loot.GetBadgeType() );
			display.genericName.text = loot.GetItem().GetName();
			// Equipables show crafted power in the amount label in place of a stack count.
			display.SetEquipPower( loot );
		}
		public static void SetEquipPower( this GenericRewardDisplay display, GenericLoot loot )
		{
			// This is a direct cast, so loot whose item is not an EquipableItem throws
			// InvalidCastException here.
			EquipableItem item = (EquipableItem)loot.GetItem();
			// Power is rounded before formatting, so a crafted power of 12.6 is shown as the
			// formatted 13.
			display.genericAmount.text = TextUtil.FormatInteger( Mathf.RoundToInt( item.GetCraftedData().power ) );
		}

		public static void SetGenericReward( this GenericRewardDisplay display, GenericLoot loot )
		{
			// A search runs only when the current atlas lacks the sprite. If no atlas in the
			// search order has it, the atlas stays as it was and spriteName is set anyway.
			if( display.icon.atlas.GetSprite( loot.icon ) == null )
			{
				var searchInAtlas = display.FindAtlas( loot.icon );
				if( searchInAtlas != null && searchInAtlas != display.icon.atlas )
				{
					display.icon.atlas = searchInAtlas;
				}
			}

			display.icon.spriteName = loot.icon;
			display.ConfigureBadge( loot.GetBadgeType() );
			display.genericName.text = LocaUtil.GetText(loot.id_string);
			display.SetAmount( loot.amount );
		}

		public static void SetAmount( this GenericRewardDisplay display, int amount )
		{
			display.genericAmount.text = TextUtil.FormatCount( amount );
		}

		private static UIAtlas FindAtlas( this GenericRewardDisplay display, string from )
		{
			// Returns the first atlas in search order that holds the sprite, so earlier entries
			// win when several share the name; returns null if none do.
			foreach( var atlas in display.atlasSearchOrder )
				if( atlas.GetSprite( from ) != null )
				{
					return atlas;
				}
			return null;
		}

		private static void ConfigureBadge( this GenericRewardDisplay display, GenericLoot.BadgeType badge )
		{
			display.badge.Set(badge);
		}

	}
}
