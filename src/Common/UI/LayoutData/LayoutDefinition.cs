namespace Common.UI.LayoutData
{
	/// <summary>
	/// One variant of an atlas or font: the layout it is meant for and its resource paths for
	/// normal devices (1x) and bigger tablets (2x).
	/// </summary>
	public class LayoutDefinition
	{
		public UI_LAYOUT layout;

		public string path1x;

		public string path2x;
	}
}
