namespace Game.Buff
{
	/// <summary>
	/// Ids of the NPCs that buffs name (NPCInfo rows, NPCFactory.GetInstance).
	/// </summary>
	public static class NPCKey
	{
		public const string SPIDER = "Spider";
	}
}
