namespace Common.Util
{
	/// <summary>
	/// Localization keys of the equip and unequip messages.
	/// </summary>
	public static class AlchemyConstants
	{
		public const string EQUIP_STR_LOCID = "equip_message";
		public const string UNEQUIP_STR_LOCID = "unequip_message";
	}
}
