using System.Collections.Generic;
using Common.Item;
using Common.ObjectManager;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The loot of the tutorial dungeon, on the parent of its drops (TutorialDropBehaviour): it
	/// counts what the drops give, so that a drop named for the remains gets what is left of the
	/// dungeon's totals, and it keeps the skulls the player had when the dungeon began.
	/// </summary>
	public class TutorialLootControl : MonoBehaviour
	{
		/// <summary>The currencies the dungeon has dropped or given so far (by CURRENCY_IDs).</summary>
		public HashSet<int> enabledCurrencies = new HashSet<int>();

		/// <summary>Whether cubelets have dropped.</summary>
		public bool cubeletsEnabled;

		/// <summary>The gold and souls the dungeon's drops give in all; 0: no limit.</summary>
		public int totalGold;
		public int totalSouls;

		public int startSkullsCount;

		private readonly Dictionary<CURRENCY_IDs, int> dropped = new Dictionary<CURRENCY_IDs, int>();

		void Start()
		{
			startSkullsCount = ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SKULLS);
		}

		/// <summary>
		/// Counts a drop of the currency; false, and nothing counted, when it would go past the
		/// dungeon's total.
		/// </summary>
		public bool RegisterCurrencyDrop(CURRENCY_IDs id, int amount)
		{
			int total = Total(id);
			int sum = Dropped(id) + amount;
			if (total > 0 && sum > total)
			{
				return false;
			}
			dropped[id] = sum;
			return true;
		}

		/// <summary>The drop gives the gold and souls that are left of the totals.</summary>
		public void ApplyRemains(TutorialDropBehaviour drop)
		{
			drop.gold = Mathf.Max(0, totalGold - Dropped(CURRENCY_IDs.GOLD));
			drop.souls = Mathf.Max(0, totalSouls - Dropped(CURRENCY_IDs.SOULS));
		}

		/// <summary>The currency was given another way (a reward): it counts as dropped.</summary>
		public void SetCurrencySpawned(CURRENCY_IDs id)
		{
			enabledCurrencies.Add((int)id);
		}

		/// <summary>Back to the start: nothing dropped yet.</summary>
		public void ResetToStartingLoot()
		{
			dropped.Clear();
			enabledCurrencies.Clear();
			cubeletsEnabled = false;
		}

		private int Dropped(CURRENCY_IDs id)
		{
			int amount;
			return dropped.TryGetValue(id, out amount) ? amount : 0;
		}

		private int Total(CURRENCY_IDs id)
		{
			return id == CURRENCY_IDs.GOLD ? totalGold : id == CURRENCY_IDs.SOULS ? totalSouls : 0;
		}
	}
}
