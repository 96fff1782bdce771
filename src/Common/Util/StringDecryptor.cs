namespace Common.Util
{
	/// <summary>
	/// Stands for the game's encrypted strings: an opaque token made from the id.
	/// </summary>
	public static class StringDecryptor
	{
		public static string Get(int id)
		{
			return "s" + id;
		}
	}
}
