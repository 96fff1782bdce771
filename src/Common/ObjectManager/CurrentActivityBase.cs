/*
 * Abstract base for an activity that gives read access to the loot manager, stats and floor
 * observer, which subclasses assign to the protected fields.
 */
using UnityEngine;
using Common.Util;
using Common.Dungeon;
using Game.Loot;
using Common.UI.Manager;

namespace Common.ObjectManager
{
	public abstract class CurrentActivityBase
	{
		public abstract int GetActivityId();

		protected LootManager lootManager;
		protected DungeonStats dungeonStats;
		protected DungeonFloorObserver floorObserver;

		public LootManager mLootManager {
			get {
				return lootManager;
			}
		}

		public DungeonStats mStats {
			get {
				return dungeonStats;
			}
		}

		public DungeonFloorObserver mFloorObserver {
			get {
				return floorObserver;
			}
		}

		/// <summary>
		/// Throws if a subclass left dungeonStats unset.
		/// </summary>
		public virtual int GetDungeonStat()
		{
			return dungeonStats.GetGoldContribution();
		}
	}
}
