namespace Common.Util
{
	/// <summary>
	/// Whether the player is decorating their own village (the menus then keep the sounds muted).
	/// </summary>
	public class DecorationUtil
	{
		public bool InMyDecorateMode { get; set; }

		public bool IsInMyDecorateMode()
		{
			return InMyDecorateMode;
		}
	}
}
