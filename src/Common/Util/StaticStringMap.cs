namespace Common.Util
{
	/// <summary>
	/// Stands for the game's encrypted string map: an opaque token made from the id.
	/// </summary>
	public static class StaticStringMap
	{
		public static string GetString(string id)
		{
			return "s" + id;
		}
	}
}
