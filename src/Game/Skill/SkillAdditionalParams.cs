/*
 * Each constant's value equals its own name, so looking up a summon setting by the literal or by
 * the constant hits the same entry.
 */
namespace Game.Skill
{
	/// <summary>
	/// Keys of SkillLevel.additionalParams.
	/// </summary>
	public static class SkillAdditionalParams
	{
		public const string summonNPC = "summonNPC";
		public const string summonNPCFar = "summonNPCFar";
		public const string summonMaxNum = "summonMaxNum";
		public const string summonNumSimultaneously = "summonNumSimultaneously";
	}
}
