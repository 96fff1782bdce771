using System.Collections.Generic;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;

namespace Game.Loot
{
	/// <summary>
	/// The loot of the current activity. What the server grants waits in the pending loot; each
	/// monster or breakable that drops hands the currencies still pending and one unit of the rest
	/// (a unique item, else an item, a costume or a cubelet) to the collected loot and drops them
	/// as pickups. After GenerateLootForBossWave the next drop hands over everything still
	/// pending, mana included.
	/// </summary>
	public class LootManager : ObjectWithDispatcher
	{
		/// <summary>Asks the server's loot tables for a run's loot (Key: the dungeon, Level: the difficulty, ShipClass: the hero's class).</summary>
		public const string GetLootCommand = "loot/to_get_loot";

		/// <summary>Gives the server what a pickup put into the wallet or the backpack as it is taken (Base.ToJObject).</summary>
		public const string AddLootCommand = "loot/to_add_loot";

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
		/// Hands the dropper's share of the pending loot (the currencies still pending and one
		/// piece of the rest) to the collected loot, and drops it at the dropper as the pickups of
		/// its receiver.
		/// </summary>
		public void DropLoot(LootBehaviour dropper)
		{
			LootData share = new LootData();
			share.Clear();
			share.currencies.AddRange(pendingLoot.GetCurrencies());
			pendingLoot.GetCurrencies().Clear();
			List<string> uniqueIds = new List<string>();
			if (bossWave)
			{
				bossWave = false;
				share.items.AddRange(pendingLoot.GetItems());
				share.cubelets.AddRange(pendingLoot.GetCubelets());
				share.costumes.AddRange(pendingLoot.GetLootIds());
				share.mana = pendingLoot.SpendMana(int.MaxValue);
				uniqueIds.AddRange(pendingLoot.GetLootNames());
				pendingLoot.Clear();
				pendingLoot.GetLootIds().Clear();
			}
			else if (pendingLoot.HasUniqueIds())
			{
				uniqueIds.Add(pendingLoot.PopUniqueId());
			}
			else if (pendingLoot.HasItems())
			{
				Common.Material.Item item = pendingLoot.PopItem();
				if (item != null)
				{
					share.items.Add(item);
				}
			}
			else if (pendingLoot.HasCostumes())
			{
				share.costumes.Add(pendingLoot.PopCostume());
			}
			else if (pendingLoot.HasCubelets())
			{
				share.cubelets.Add(pendingLoot.PopCubelet());
			}
			LootReceiver receiver = new LootReceiver();
			receiver.Merge(share, uniqueIds);
			if (receiver.GetSortPriority() == 0)
			{
				return;
			}
			// Where no pickups are allowed (the arena, whose waves' loot is the player's as each
			// wave is won), none is dropped.
			if (Game.Core.GameManagerBase.PickupsAllowed)
			{
				receiver.Spawn(dropper.transform, null);
			}
			collectedLoot.Merge(share, uniqueIds);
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
