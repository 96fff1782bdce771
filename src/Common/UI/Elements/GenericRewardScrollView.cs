/*
 * Scroll view that shows a list of GenericLoot by filling recycled row GameObjects. Each row's
 * GenericRewardDisplay is cached, so the child lookup runs once per row object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Common.Material;

namespace Common.UI.Elements
{
	public class GenericRewardScrollView : WrapperScrollView
	{
		private List<GenericLoot> _loot = new List<GenericLoot>();
		private Dictionary< GameObject, GenericRewardDisplay > _cached = new Dictionary< GameObject, GenericRewardDisplay >();


		public void Set( List<GenericLoot> loot )
		{
			// The list is kept by reference, not copied; SetupSize takes its count at this moment.
			_loot = loot;
			SetupSize( loot.Count );
		}


		protected override void ProcessSelectedUIElement( EventManagement.SelectedUIEvent e )
		{	
		}

		protected override void ConfigureGameObject ( GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements )
		{
			
			// Indexes outside the list, including negative ones, hand null to the display's Set.
			if( (_loot.Count > index) && (index >= 0) )
			{
				GetCachedGenericLoot( go ).Set( _loot[index] );
			}
			else
			{
				GetCachedGenericLoot( go ).Set( null as GenericLoot );
			}
		}

		private GenericRewardDisplay GetCachedGenericLoot( GameObject go )
		{
			var found = null as GenericRewardDisplay;

			if( !_cached.TryGetValue( go, out found ) )
			{
				// Takes the first display under the row, inactive children included; a row without
				// one throws IndexOutOfRangeException.
				found = go.GetComponentsInChildren<GenericRewardDisplay>(true)[0];
				_cached[go] = found;
			}

			return found;
		}
	}
}
