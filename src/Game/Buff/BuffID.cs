namespace Game.Buff
{
	/// <summary>
	/// Resource names of the effects some buffs load.
	/// </summary>
	public static class BuffID
	{
		public const string poison = "poison";
		public const string toughness = "toughness";
		public const string spotWeakness = "spotWeakness";
	}
}
