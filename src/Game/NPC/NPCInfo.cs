/*
 * Blueprint data for one NPC type. CalculateDifficulty returns the stored rating when it is
 * positive; otherwise it derives one from the combat values and stores it. GetTier sorts that
 * rating into tier 10, 20 or 30.
 */
using System;
using Blueprint.Factory;
using Game.Core;

namespace Game.NPC
{
	[Serializable]
	public class NPCInfo : BlueprintBase
	{
		public string meshName;

		public NPCAlignment alignment;

		public NPCGroup npcGroup;

		public string[] skills;

		public string projectile;

		public string behaviour;

		public float difficultyRating;

		public CombatValues values;

		public float engageRange;

		public float disengageRange;

		public float wanderRange;

		public float movementSpeed;

		public Role role;

		/// <summary>The respawns that bring this enemy back (DungeonMaster: waves and bosses).</summary>
		[Flags]
		public enum CloneGUI { None = 0, Wave = 1, Boss = 2 }

		public CloneGUI clone;

		public static int MaxRoleIndex => 4;

		public float CalculateDifficulty()
		{
			if (difficultyRating > 0f)
			{
				return difficultyRating;
			}
			// Hitpoints weigh 0.1, and average damage is divided by attack speed: 200 hp, damage
			// 10 to 30 and speed 2 give 20 + 20 / 2 = 30.
			return difficultyRating = (float)values.hitpoints * 0.1f + ((float)values.maxDamage + (float)values.minDamage) / 2f / (float)values.attackSpeed;
		}

		public int GetTier()
		{
			// Only an exact 0 triggers the calculation; a negative rating falls straight through
			// to tier 10.
			if (difficultyRating == 0f)
			{
				CalculateDifficulty();
			}
			// The rating of 30 from the example above gives tier 20; 40 or more gives 30, and
			// below 20 gives 10.
			if (difficultyRating >= 40f)
			{
				return 30;
			}
			if (difficultyRating >= 20f)
			{
				return 20;
			}
			return 10;
		}
	}
}
