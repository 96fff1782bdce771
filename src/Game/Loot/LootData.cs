/*
 * Bundles one loot result: unique items as raw JSON, typed lists of items, currencies, cubelets
 * and costume ids, plus mana. Because LootData is a struct, default(LootData) has every list null
 * until Clear runs, and an assigned copy shares the same list objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core;
using Game;
using Common.Util;
using Common.Material;
using Newtonsoft.Json.Linq;
using Common.Item;
using Newtonsoft.Json;

namespace Game.Loot
{
	[System.Serializable]
	public struct LootData
	{
		[JsonProperty(PropertyName="unique_items")]
		public JArray uniqueItems;
		
		public List<Common.Material.Item> items; //dataTable allItemsOfTheWorld

		public List<Currency> currencies;
		public List<Cubelet> cubelets;
		public List<int> costumes;
		
		public int mana;

		/// <summary>Empties every list (new lists, so copies keep theirs) and the mana.</summary>
		public void Clear()
		{
			uniqueItems = new JArray();
			items = new List<Common.Material.Item>();
			currencies = new List<Currency>();
			cubelets = new List<Cubelet>();
			costumes = new List<int>();
			mana = 0;
		}
	}
}
