namespace Common.Util
{
	/// <summary>
	/// Timings of the dialogs' small animations, in seconds.
	/// </summary>
	public static class Const
	{
		public const float tinyAnimationDelay = 0.2f;
	}
}
