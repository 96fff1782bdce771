using System.Collections.Generic;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;

namespace Game.Loot
{
	/// <summary>
	/// The loot of the current activity. What the server grants waits in the pending loot; each
	/// monster or breakable that drops hands one unit of it (a unique item, else an item, a
	/// costume or a cubelet) to the collected loot. After GenerateLootForBossWave the next drop
	/// hands over everything still pending, currencies and mana included.
	/// </summary>
	public class LootManager : ObjectWithDispatcher
	{
		/// <summary>Asks the server's loot tables for a run's loot (Key: the dungeon, Level: the difficulty, ShipClass: the hero's class).</summary>
		public const string GetLootCommand = "loot/to_get_loot";

		protected Base pendingLoot = new Base();
		protected Base collectedLoot = new Base();
		protected ILootOverlay dungeon_loot_overlay_;

		private bool bossWave;
		private bool recentLoot;

		public LootManager()
		{
		}

		/// <summary>Starts with the loot of a server answer already pending.</summary>
		public LootManager(JObject lootDataJObject)
		{
			if (lootDataJObject != null)
			{
				pendingLoot.Merge(lootDataJObject.ToObject<LootData>(), UniqueIds(lootDataJObject));
			}
		}

		private static List<string> UniqueIds(JObject lootData)
		{
			JArray unique = lootData["unique_items"] as JArray;
			return unique != null ? unique.ToObject<List<string>>() : new List<string>();
		}

		/// <summary>
		/// A server answer that grants loot: its "loot" object, or the answer itself when it has
		/// none. A null answer grants nothing.
		/// </summary>
		public void OnPuzzleEndResponse(JObject response)
		{
			if (response == null)
			{
				return;
			}
			JObject lootData = response["loot"] as JObject ?? response;
			VerifyItemsAndShowUI(lootData.ToObject<LootData>(), UniqueIds(lootData));
		}

		protected virtual void VerifyItemsAndShowUI(LootData newLootData, List<string> lootList)
		{
			pendingLoot.Merge(newLootData, lootList);
		}

		public void GenerateLootForBossWave()
		{
			bossWave = true;
		}

		/// <summary>
		/// Hands the dropper's share of the pending loot to the collected loot.
		/// </summary>
		public void DropLoot(LootBehaviour dropper)
		{
			if (bossWave)
			{
				bossWave = false;
				LootData all = new LootData();
				all.items = new List<Common.Material.Item>(pendingLoot.GetItems());
				all.currencies = new List<Common.Material.Currency>(pendingLoot.GetCurrencies());
				all.cubelets = new List<Common.Material.Cubelet>(pendingLoot.GetCubelets());
				all.costumes = new List<int>(pendingLoot.GetLootIds());
				all.mana = pendingLoot.SpendMana(int.MaxValue);
				collectedLoot.Merge(all, new List<string>(pendingLoot.GetLootNames()));
				pendingLoot.Clear();
				pendingLoot.GetLootIds().Clear();
				recentLoot = true;
				return;
			}
			if (pendingLoot.HasUniqueIds())
			{
				collectedLoot.AddUniqueId(pendingLoot.PopUniqueId());
			}
			else if (pendingLoot.HasItems())
			{
				Common.Material.Item item = pendingLoot.PopItem();
				if (item == null)
				{
					return;
				}
				collectedLoot.AddItem(item);
			}
			else if (pendingLoot.HasCostumes())
			{
				collectedLoot.AddCostume(pendingLoot.PopCostume());
			}
			else if (pendingLoot.HasCubelets())
			{
				collectedLoot.AddCubelet(pendingLoot.PopCubelet());
			}
			else
			{
				return;
			}
			recentLoot = true;
		}

		/// <summary>The loot granted and not yet dropped.</summary>
		public Base GetPendingLoot()
		{
			return pendingLoot;
		}

		/// <summary>The loot dropped in this activity so far.</summary>
		public Base GetCollectedLoot()
		{
			return collectedLoot;
		}

		public bool HasRecentLoot()
		{
			return recentLoot;
		}

		public void ClearRecentLoot()
		{
			recentLoot = false;
		}
	}
}
