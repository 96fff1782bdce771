using System;

namespace Common.Dungeon
{
	/// <summary>
	/// A dungeon's place on its map: what entering it costs and when it opens.
	/// </summary>
	[Serializable]
	public class DungeonProgression
	{
		public int dungeon_id;

		public int torches_needed;

		/// <summary>A dungeon the data marks as not yet released stays locked for everyone.</summary>
		public bool unlocked = true;

		public bool IsUnlocked()
		{
			return unlocked;
		}
	}
}
