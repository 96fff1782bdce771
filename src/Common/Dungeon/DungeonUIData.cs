/*
 * Two serializable structs: one groups two reward records with two integer id arrays, the other
 * holds two integer fields.
 */
using System;

namespace Common.Dungeon
{
	[Serializable]
	public struct DungeonUIData
	{
        public DungeonRewards first_time_reward;
        public DungeonRewards elite_dungeon_reward;
        public int[] chance_reward_ids;
        public int[] ui_monster_ids;
	}
	[Serializable]
	public struct DungeonUnlockConditions
	{
		public int star_rating;
		public int player_level;
	}
}
