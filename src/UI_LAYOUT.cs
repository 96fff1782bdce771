/// <summary>
/// The UI layout the UI manager picks from the device type: phones, large phones, small tablets
/// and large tablets. Atlases, fonts and layout lists choose their variant by it.
/// </summary>
public enum UI_LAYOUT
{
	PHONE,
	LARGE_PHONE,
	SMALL_TABLET,
	LARGE_TABLET
}
