namespace Game.Buff
{
	/// <summary>
	/// Names of buffs that code adds by name (BuffController.AddBuff); a name is the buff's class.
	/// </summary>
	public static class BuffName
	{
		public const string poison = "Poison";
		public const string markedForDeath = "MarkedForDeath";
		public const string DISCHARGE_BUFF_NAME = "Discharge";
	}
}
