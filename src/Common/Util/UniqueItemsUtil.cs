/*
 * Turns a list of unique item ids into a JArray of the matching equipable items' JSON, in list
 * order.
 */
using UnityEngine;
using Game;
using Common;

using LitJson;
using Common.Item;
using Common.ObjectManager;


using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Matrix;
using SimpleJSON;
using System.Collections.Generic;


namespace Common.Util{
	public class UniqueItemsUtil { 
		public static JArray ToItemNameJArray(List<string> uniqueItemIdentifiers){ 

			var items = new JArray();

			foreach(string id in uniqueItemIdentifiers){ 
				// A non-equipable item throws InvalidCastException and aborts the whole
				// conversion.
				var item = (EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID( id );
				items.Add(item.ToJson());
			}

			return items;

		}
	}
}
