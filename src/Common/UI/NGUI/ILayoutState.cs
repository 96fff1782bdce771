namespace Common.UI.NGUI
{
	/// <summary>
	/// One layout's settings for a widget, which a LayoutList applies when its layout is current.
	/// </summary>
	public interface ILayoutState
	{
		UI_LAYOUT GetLayout();

		void UpdateLayout();
	}
}
