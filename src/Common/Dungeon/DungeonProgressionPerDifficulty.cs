using System;
using Blueprint.Factory;

namespace Common.Dungeon
{
	/// <summary>
	/// The dungeons of one map (one difficulty), in the order they open; its id is the map id.
	/// </summary>
	[Serializable]
	public class DungeonProgressionPerDifficulty : BlueprintBase
	{
		public DungeonProgression[] dungeons = new DungeonProgression[0];
	}
}
