namespace Common.Util
{
	/// <summary>
	/// Texts of message attachments and of the custom loot they grant (dungeon keys).
	/// </summary>
	public static class AttachmentUtil
	{
		/// <summary>
		/// The amount before the localized name of the key, e.g. "3 torches".
		/// </summary>
		public static string GetAmountText(string key, int amount)
		{
			return TextUtil.FormatCount(amount) + " " + LocaUtil.GetText(key);
		}

		/// <summary>
		/// The info line of a custom loot: its amount and name.
		/// </summary>
		public static string GetInfoText(string idString, int amount)
		{
			return GetAmountText(idString, amount);
		}
	}
}
