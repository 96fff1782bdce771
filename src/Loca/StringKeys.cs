namespace Loca
{
	/// <summary>
	/// Localization keys of the tutorial's speech.
	/// </summary>
	public static class StringKeys
	{
		public const string Tutorial_NotForMeStandard = "tutorial_not_for_me_standard";
		public const string Tutorial_ClickEnterDoor = "tutorial_click_enter_door";
	}
}
