namespace Common.ObjectManager
{
	/// <summary>
	/// What holds for this run of the program only and is never saved: the debug cheats.
	/// </summary>
	public class TransientInfo
	{
		/// <summary>Null unless a debug build turns cheats on.</summary>
		public CheatInfo CheatInfo;
	}

	public class CheatInfo
	{
		/// <summary>New enemies are killed instead of registered with the AIManager.</summary>
		public bool NoAIManager;
	}
}
