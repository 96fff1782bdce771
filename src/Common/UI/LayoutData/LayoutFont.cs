namespace Common.UI.LayoutData
{
	/// <summary>
	/// A font variant, which may also be meant for one language only (an empty language fits
	/// every language).
	/// </summary>
	public class LayoutFont : LayoutDefinition
	{
		public string language = string.Empty;
	}
}
