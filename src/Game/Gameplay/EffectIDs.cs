namespace Game.Gameplay
{
	/// <summary>
	/// Names of the buffs that gameplay effects put on characters (BuffController.AddBuff); a name
	/// is the buff's class.
	/// </summary>
	public static class EffectIDs
	{
		public const string TARGET_MISDIRECTION = "TargetMisdirection";
	}
}
