namespace Common.UI.NGUI
{
	/// <summary>
	/// The game's button: an NGUI button that the tutorial and the dialogs look up by this type.
	/// </summary>
	public class UIAdvancedButton : UIButton
	{
	}
}
