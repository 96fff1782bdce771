namespace Game.Util
{
	/// <summary>
	/// The floor's way out: its active exit while one is loaded, null between floors.
	/// </summary>
	public class ExitManager
	{
		public LevelTransition ActiveExit { get; set; }

		public bool HasActiveExit()
		{
			return ActiveExit != null;
		}
	}
}
