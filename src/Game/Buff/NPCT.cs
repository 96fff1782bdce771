namespace Game.Buff
{
	/// <summary>
	/// Resource paths of the prefabs shown around NPCs.
	/// </summary>
	public static class NPCT
	{
		/// <summary>The effect shown where a summoned NPC appears (as EnemySpawn shows it).</summary>
		public const string GENERIC_SPAWN_PREFAB = "enemy_spawn_effect";
	}
}
