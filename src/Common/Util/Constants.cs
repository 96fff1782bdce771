namespace Common.Util
{
	/// <summary>
	/// Names the dungeon scenes share: the tag of the enemies (NPCFactory tags hostile NPCs so),
	/// the attach tag of costumes and the ids of data sets.
	/// </summary>
	public static class Constants
	{
		public const string ENEMY_TAG = "HOSTILE";
		public const string CostumeMaterialType = "Costume";

		public static class DATA_ID
		{
			/// <summary>The AI parameter set of the arena (AIManagerParameters).</summary>
			public const string AI_CONFIG_ARENA_1 = "AIManagerParamsArena1";
		}
	}
}
