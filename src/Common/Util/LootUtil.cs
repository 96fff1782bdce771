/*
 * Collects currency, cubelet, item and unique-item ids in static sets shared by all callers, and
 * uses them to warm up pickup prefabs and icons. SpawnDebugPickups instantiates each pickup prefab
 * at the warmup position, configures it from the sets and destroys it at once. CacheIcons resolves
 * the item ids through the item factory and queues their renderable icons at high priority. The
 * sets keep their contents across calls until ClearSets empties all four, so fill them before
 * calling either method.
 */
using System;
using System.Collections.Generic;

namespace Common.Util
{
	public static class LootUtil
	{
		public static HashSet<Item.CURRENCY_IDs> CurrencyIds = new HashSet<Item.CURRENCY_IDs>();
		public static HashSet<Item.CUBELET_IDs> CubeletIds = new HashSet<Item.CUBELET_IDs>();
		public static HashSet<int> ItemIds = new HashSet<int>();
		public static HashSet<string> UniqueItemIds = new HashSet<string>();

		public static void ClearSets()
		{
			CurrencyIds.Clear();
			CubeletIds.Clear();
			ItemIds.Clear();
			UniqueItemIds.Clear();
		}

		public static void SpawnDebugPickups()
		{
			/* Assumptions:
				1.) There are only 5 types of CURRENCY_IDs
				2.) There are only 6 mat tiers
				2.) There are plenty of general icons for items
			*/
			UnityEngine.Vector3 spawnLocation = WarmupUtil.GetWarmupPosition();
			// Currency
			for( int currencyCount = 0; currencyCount < 5; ++currencyCount )
			{
				// Five GoldPickup objects are made, and the loop index picks modelRefs entries 0
				// to 4. Each one is destroyed right after SetAmount, so none stays in the scene.
				UnityEngine.GameObject gobj = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Warmup/GoldPickup", false ), spawnLocation, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
				Game.Gameplay.GoldPickup pu = gobj.GetComponent<Game.Gameplay.GoldPickup>();
				pu.SetAmount( pu.modelRefs[currencyCount].amount );
				UnityEngine.Object.Destroy( gobj );
			}

			// Cubelet Base
			UnityEngine.GameObject cub = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Cubelet/CubeletBase", false ), spawnLocation, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
			UnityEngine.Object.Destroy( cub );

			// Cubelets
			foreach( Common.Item.CUBELET_IDs loopGChar in CubeletIds )
			{
				// Tiers run from 1 to 6 inclusive, so each cubelet id produces six pickups.
				for( int tCount = 1; tCount <= 6; ++tCount )
				{
					UnityEngine.GameObject iobj = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Cubelet/CubeletPickup", false ), spawnLocation, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
					Game.Gameplay.CubeletPickup pu = iobj.GetComponent<Game.Gameplay.CubeletPickup>();
					pu.SetCubelet( loopGChar, tCount, 1 );
					UnityEngine.Object.Destroy( iobj );
				}
			}

			// Items
			foreach( int loopItemId in ItemIds )
			{
				UnityEngine.GameObject iobj = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Item/ItemPickup", false ), spawnLocation, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
				Game.Gameplay.ItemPickup pu = iobj.GetComponent<Game.Gameplay.ItemPickup>();
				pu.SetItem( loopItemId, 1 );
				UnityEngine.Object.Destroy( iobj );
			}

			// Unique Items
			foreach( string loopGuid in UniqueItemIds )
			{
				UnityEngine.GameObject uobj = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Item/UniqueItemPickup", false ), spawnLocation, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
				Game.Gameplay.UniqueItemPickup upu = uobj.GetComponent<Game.Gameplay.UniqueItemPickup>();
				upu.SetItem( loopGuid );
				UnityEngine.Object.Destroy( uobj );
			}

			// Chests
			UnityEngine.Object chobj = UnityEngine.Object.Instantiate( ResourceUtil.Load<UnityEngine.GameObject>( "Chest/ChestPickup", false ), spawnLocation, UnityEngine.Quaternion.identity );
			UnityEngine.Object.Destroy( chobj );
		}

		static public void SortReceivers( List<Game.Loot.LootReceiver> givenLootReceivers )
		{
			// The comparison is reversed so that higher GetSortPriority values come first:
			// priorities 1, 5, 3 sort to 5, 3, 1. List.Sort is not stable, so receivers with equal
			// priority may end up in any order.
			givenLootReceivers.Sort( delegate( Game.Loot.LootReceiver first, Game.Loot.LootReceiver second )
			{
				if ( first.GetSortPriority() < second.GetSortPriority() )
				{
					return 1;
				}
				else if ( first.GetSortPriority() > second.GetSortPriority() )
				{
					return -1;
				}
				else
				{
					return 0;
				}
			} );
		}

		static public void CacheIcons( IconRendering.IconCache deposit )
		{
			// Loot
			List<Item.Item> givenItemList = new List<Item.Item>();
			foreach( int loopItemId in ItemIds )
			{
				// ItemIds are resolved by instance id and UniqueItemIds by their id string. A
				// non-null factory result of another type makes the cast to Item.Item throw.
				givenItemList.Add( ( Item.Item )ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance( loopItemId ) );
			}
			foreach( string loopGuid in UniqueItemIds )
			{
				givenItemList.Add( ( Item.Item )ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID( loopGuid ) );
			}

			foreach ( Item.Item givenItem in givenItemList )
			{
				// Items that do not implement IRenderableIcon are skipped instead of causing an
				// error.
				if ( ( givenItem as IRenderableIcon ) != null )
				{
					deposit.AddIcon( ( IRenderableIcon )givenItem, IconRendering.IconCache.Priority.High );
				}
			}
		}
	}
}
