using System;

namespace Common.Dungeon
{
	/// <summary>
	/// How a dungeon adds enemies to its waves: one chance per extra enemy, applied only to waves
	/// with between minThresholdAddEnemies and maxThresholdAddEnemies spawns.
	/// </summary>
	[Serializable]
	public class DungeonBlueprintEnemyInfo
	{
		public float[] additionalEnemyChances = new float[0];
		public int minThresholdAddEnemies;
		public int maxThresholdAddEnemies = int.MaxValue;
	}
}
