/*
 * Keeps a pool of loot (mana, unique item names, items, currencies, cubelets and costume type IDs)
 * and hands it out piece by piece. Add and Merge methods fold an incoming stack into an existing
 * entry with the same key (item id, currency id, or cubelet id plus tier) and append it otherwise.
 * Pop methods take one unit from the front entry, Take methods take up to a requested amount from
 * a keyed entry, and Pop plus the currency and cubelet Take methods drop entries that reach zero.
 * "Nothing" comes back as null, String.Empty or -1 depending on the kind. ToJObject writes
 * currencies, cubelets, items and unique names as JSON.
 */
using System;
using System.Collections.Generic;
using Common.Item;
using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;
using UnityEngine;


namespace Game.Loot
{
	public class Base : ILoot, IMaterials
	{
		protected int mana = 0;
		protected List<string> uniqueIds = new List<string>();
		protected List<Common.Material.Item> items = new List<Common.Material.Item>();
		protected List<Currency> currencies = new List<Currency>();
        protected List<Cubelet> cubelets = new List<Cubelet>();
        protected List<int> costumes = new List<int>();

        public Base() { }

		/// <summary>
		/// Keeps the lists it is given instead of copying them, so later changes made through this
		/// object show up in those lists; a null argument leaves the empty default in place.
		/// </summary>
		public Base(LootData newLoot, List<string> newUniqueItems)
		{
			if (newUniqueItems != null)
				uniqueIds = newUniqueItems;
			if (newLoot.items != null)
				items = newLoot.items;
			if (newLoot.currencies != null)
				currencies = newLoot.currencies;
			if (newLoot.cubelets != null)
				cubelets = newLoot.cubelets;

			mana = newLoot.mana;
		}


		#region IMaterials implementation
        public List<string> GetLootNames() { return uniqueIds; }
        public List<Common.Material.Item> GetItems() { return items; }
        /// <summary>
        /// GetItems and GetEquipables return the same list; GetLootIds returns the costume type
        /// IDs.
        /// </summary>
        public List<Common.Material.Item> GetEquipables() { return items; }
        public List<Currency> GetCurrencies() { return currencies; }
        public List<Cubelet> GetCubelets() { return cubelets; }
        public List<int> GetLootIds() { return costumes; }

        public int AddMana(int add)
		{
			mana += add;
			return mana;
		}

		public bool HasMana()
		{
			return (mana > 0);
		}

		/// <summary>
		/// Never drives mana below zero: when the request exceeds what is left, only the rest is
		/// handed out. Example: mana 5, SpendMana(8) returns 5 and leaves 0; SpendMana(3) returns 3
		/// and leaves 2.
		/// </summary>
		public int SpendMana(int amount)
		{
			if( (mana - amount) < 0)
			{
				int tmpAmount = mana;
				mana = 0;
				return tmpAmount;
			}

			mana -= amount;

			return amount;
		}

		/// <summary>
		/// Duplicates are allowed; the same name can be stored more than once.
		/// </summary>
		public string AddUniqueId(string itemName)
		{
			uniqueIds.Add(itemName);
			return itemName;
		}

		/// <summary>
		/// Removes only the first matching name and signals absence with String.Empty, whereas
		/// PopUniqueId signals an empty list with null.
		/// </summary>
		public virtual string RemoveUniqueId(string itemName)
		{
			if( uniqueIds.Contains(itemName) )
			{
				uniqueIds.Remove(itemName);
				return itemName;
			}

			return String.Empty;
		}

		public bool HasUniqueIds()
		{
			return (uniqueIds.Count > 0);
		}

		public virtual string PopUniqueId()
		{
			if(HasUniqueIds())
			{
				string itemName = uniqueIds[0];
				uniqueIds.RemoveAt(0);

				return itemName;
			}

			return null;
		}

		/// <summary>
		/// Costume IDs are kept unique and -1 is never stored, since -1 is what RemoveCostume and
		/// PopCostume return for none; the given ID is returned either way.
		/// </summary>
		public int AddCostume(int typeId)
		{
			if ( !costumes.Contains(typeId) && typeId != -1 ) {
				costumes.Add(typeId);
			}
			return typeId;
		}

		public virtual int RemoveCostume(int type)
		{
			if( costumes.Contains(type) )
			{
				costumes.Remove(type);
				return type;
			}
			return -1;
		}

		public bool HasCostumes()
		{
			return ( costumes != null && costumes.Count > 0 );
		}

		public virtual int PopCostume()
		{
			if(HasCostumes())
			{
				int type = costumes[0];
				costumes.RemoveAt(0);
				return type;
			}
			return -1;
		}
		/// <summary>
		/// Stacks by id: when an entry exists, its amount grows and newItem itself is not stored;
		/// otherwise newItem is stored as is. Example: stored id 7 amount 2, adding id 7 amount 3
		/// leaves one entry of 5.
		/// </summary>
		public Common.Material.Item AddItem(Common.Material.Item newItem)
		{
			Common.Material.Item item = FindItem(newItem.id);
			if( item != null )
			{
				item.amount += newItem.amount;
			}
			else
			{
				items.Add(newItem);
			}

			return newItem;
		}

		protected Common.Material.Item FindItem(int itemID)
		{
			foreach( Common.Material.Item item in items )
			{
				if(item.id == itemID) return item;
			}

			return null;
		}

		/// <summary>
		/// Hands out a new single-unit item from the front stack. A front entry already at zero or
		/// below is removed but yields null, so null does not always mean the pool is empty.
		/// Example: front id 4 amount 1 returns id 4 amount 1 and removes the entry.
		/// </summary>
		public virtual Common.Material.Item PopItem()
		{
			Common.Material.Item retItem = null;

			if( HasItems() )
			{
				Common.Material.Item tmpItem = items[0];

				if( tmpItem.amount > 0 )
				{
					tmpItem.amount--;
					retItem = new Common.Material.Item(tmpItem.id, 1);
				}
				
				if( tmpItem.amount <= 0 )
				{
					items.RemoveAt(0);
				}
			}

			return retItem;
		}

        /// <summary>
        /// Takes the smaller of stock and request from the first entry with the id; unlike PopItem,
        /// the entry stays in the list at zero, and a missing id returns 0. Example: stock 3,
        /// request 5 returns 3 and leaves 0.
        /// </summary>
        public virtual int TakeItem(int itemID, int amount)
        {
            foreach( Common.Material.Item item in items )
            {
                if (item.id == itemID)
                {
                    int retAmount = Mathf.Min( item.amount, amount );
                    item.amount -= retAmount;

                    return retAmount;
                }
            }
            return 0;
        }

		public bool HasItems()
		{
			return ( items.Count > 0 );
		}

		/// <summary>
		/// Null input returns null and changes nothing; otherwise stacks by currency id like
		/// AddItem.
		/// </summary>
		public Currency AddCurrency(Currency newCurrency)
		{
            if (newCurrency == null)
            {
                return null;
            }
			Currency item = FindCurrency(newCurrency.id);
			if( item != null )
			{
				item.amount += newCurrency.amount;
			}
			else
			{
				currencies.Add(newCurrency);
			}

			return newCurrency;
		}

        protected Currency FindCurrency(CURRENCY_IDs itemID)
		{
			foreach( Currency curr in currencies )
			{
				if(curr.id == itemID) return curr;
			}

			return null;
		}

        /// <summary>
        /// Returns a new Currency for the part taken, or null without a positive balance for that
        /// id. Example: balance 10, request 15 returns 10 and removes the entry; request 4 returns
        /// 4 and leaves 6.
        /// </summary>
        public virtual Currency TakeCurrency(CURRENCY_IDs curID, int amount)
        {
            Currency retCurrency = null;
            if( HasCurrency( curID ) )
            {
                var curr = GetAvailableCurrency(curID);
                if (curr.amount > 0)
                {
				    int newAmount = Mathf.Min(curr.amount, amount);
					curr.amount -= newAmount;
                    retCurrency = new Currency(curr.id, newAmount);
                }

                if (curr.amount <= 0)
                    currencies.Remove(curr);
            }

			return retCurrency;
        }

        /// <summary>
        /// Looks only at the first entry with the id, whose amount must be positive.
        /// </summary>
        public bool HasCurrency(CURRENCY_IDs curID)
        {
			foreach (Currency curr in GetCurrencies())
			{
				if (curr.id == curID)
				{
					return (curr.amount > 0);
				}
			}
			return false;
        }

        /// <summary>
        /// Returns null when that first entry is at zero, even though FindCurrency would return it.
        /// </summary>
        public Currency GetAvailableCurrency(CURRENCY_IDs curID)
        {
            if (HasCurrency(curID))
            {
                foreach (Currency curr in GetCurrencies())
                {
                    if (curr.id == curID)
                    {
                        return curr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cubelets stack only when id and tier both match; the same id with another tier gets its
        /// own entry.
        /// </summary>
        public Cubelet AddCubelet(Cubelet newCube)
        {
            if (newCube == null)
            {
                return null;
            }
            Cubelet cube = FindCubelet(newCube.id, newCube.tier);
			if( cube != null )
            {
                cube.amount += newCube.amount;
			}
			else
			{
                cubelets.Add(newCube);
			}

			return newCube;
		}

        protected Cubelet FindCubelet(CUBELET_IDs itemID, int tier)
		{
            foreach (Cubelet curr in cubelets)
			{
                if (curr.id == itemID)
                {
                    if (curr.tier == tier)
                    {
                        return curr;
                    }
                }
			}

			return null;
		}

        /// <summary>
        /// Works like PopItem: one unit from the front entry, and null when that entry was already
        /// at zero, in which case it is removed.
        /// </summary>
        public virtual Cubelet PopCubelet()
        {
            Cubelet retCubelet = null;
            if( HasCubelets() )
            {
                var cube = cubelets[0];
                if (cube.amount > 0)
                {
                    cube.amount--;
                    retCubelet = new Cubelet(cube.id, cube.tier, 1);
                }

                if (cube.amount <= 0)
                    cubelets.RemoveAt(0);
            }

            return retCubelet;
        }

        /// <summary>
        /// Example: a tier 2 stack of 3 with request 5 returns 3 and removes the entry; a matching
        /// stack already at zero is removed and null returned.
        /// </summary>
        public virtual Cubelet TakeCubelet(CUBELET_IDs itemId, int tier, int amount)
        {
            var cube = FindCubelet(itemId, tier);
            Cubelet retCubelet = null;
            if (cube != null)
			{
                if (cube.amount > 0)
                {
                    int newAmount = Mathf.Min(cube.amount, amount);
                    cube.amount -= newAmount;
                    retCubelet = new Cubelet(cube.id, cube.tier, newAmount);
				}
			}
			if(cube != null)
			{
				if (cube.amount <= 0)
					cubelets.Remove(cube);
			}
            return retCubelet;
        }

        public bool HasCubelets()
        {
            return (cubelets.Count > 0);
        }

        public void Clear()
        {
            items.Clear();
            uniqueIds.Clear();
            cubelets.Clear();
            currencies.Clear();
            mana = 0;
        }

        /// <summary>
        /// Each list is turned into JSON by its own utility and stored under its DataKeys key.
        /// </summary>
        public JObject ToJObject()
        {
            JObject o = new JObject();
            o[DataKeys.LOOT_CURRENCIES] = CurrenciesUtil.SerializeCurrencyList(currencies);
            o[DataKeys.LOOT_CUBELETS] = CubeletsUtil.SerializeCubeletCounts(cubelets);
            o[DataKeys.LOOT_ITEMS] = ItemUtil.ToItemCountJson(items);
            o[DataKeys.LOOT_UNIQUE_ITEMS] = UniqueItemsUtil.ToItemNameJArray(uniqueIds);

            return o;
        }

        /// <summary>
        /// The count line is logged under NO_CATEGORY, each item line under LOOT.
        /// </summary>
        public void LogItems()
        {
            Common.Util.Logger.Log(string.Format("Chest has '{0}' items.", items.Count), LoggerCategory.NO_CATEGORY);
            foreach (var item in items)
            {
                Common.Util.Logger.Log(string.Format("   Item ID '{0}' Amount '{1}'.", item.id, item.amount), LoggerCategory.LOOT);
            }
        }

		#endregion
		
        /// <summary>
        /// Stacks items, cubelets and currencies by key like the Add methods, but appends unique
        /// names and costume IDs with AddRange, so those two lists get no duplicate check here and
        /// a -1 costume ID is kept.
        /// </summary>
        public void Merge(LootData newLoot, List<string> newUniqueItems)
        {
            if (newUniqueItems != null)
                uniqueIds.AddRange(newUniqueItems);

            if (newLoot.items != null)
                MergeItems(newLoot.items);

            if (newLoot.cubelets != null)
                MergeCubelets(newLoot.cubelets);

            if (newLoot.currencies != null)
                MergeCurrencies(newLoot.currencies);

            if( newLoot.costumes != null )
            {
                costumes.AddRange(newLoot.costumes);
            }

			mana += newLoot.mana;		
        }

        /// <summary>
        /// New entries are stored as the incoming objects themselves. Two incoming entries with one
        /// id collapse: merging [id 4 amount 2, id 4 amount 3] into an empty pool stores the first
        /// and raises its amount to 5.
        /// </summary>
        private void MergeItems(List<Common.Material.Item> newItems)
        {
            foreach( var item in newItems )
            {
                var foundItem = FindItem(item.id);
                if( foundItem != null )
                {
                    foundItem.amount += item.amount;
                }
                else
                {
                    items.Add(item);
                }
            }
        }

        private void MergeCubelets(List<Cubelet> newCubelets)
        {
            foreach (var item in newCubelets)
            {
                var foundItem = FindCubelet(item.id, item.tier);
                if ( foundItem != null)
                {
                    foundItem.amount += item.amount;
                }
                else
                {
                    cubelets.Add(item);
                }
            }
        }

        private void MergeCurrencies(List<Currency> newCurrencies)
        {
            foreach (var item in newCurrencies)
            {
                var foundItem = FindCurrency(item.id);
                if (foundItem != null)
                {
                    foundItem.amount += item.amount;
                }
                else
                {
                    currencies.Add(item);
                }
            }
        }
	}
}
