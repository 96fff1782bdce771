/*
 * Keeps the wing chest keys as string constants, so views look them up by name instead of
 * repeating literals; each value is its constant's name in lower case, which lets a key found in
 * the localization data be traced back here.
 */
namespace Common
{
	/// <summary>
	/// Localization keys of the wing chest view.
	/// </summary>
	public static class LocalizationConstValues
	{
		public const string WING_CHEST_KEY_DESCRIPTION = "wing_chest_key_description";
		public const string WING_CHEST_REQUIRE_LEVEL = "wing_chest_require_level";
		public const string WING_CHEST_NEED_COMPLETE = "wing_chest_need_complete";
		public const string WING_CHEST_TO_UNLOCK = "wing_chest_to_unlock";
		public const string WING_CHEST_CHOSEN = "wing_chest_chosen";
		public const string WING_CHEST_HAVE_UNLOCK_KEY = "wing_chest_have_unlock_key";
		public const string WING_CHEST_CHECK_TIPS = "wing_chest_check_tips";
		public const string WING_CHEST_SUGGEST_KEY = "wing_chest_suggest_key";
	}
}
