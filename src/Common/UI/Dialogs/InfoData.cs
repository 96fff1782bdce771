namespace Common.UI.Dialogs
{
	/// <summary>
	/// The texts a dialog shows in its info area for the selected element: a header, an optional
	/// sub header, the text and a second text.
	/// </summary>
	public class InfoData
	{
		public string header = string.Empty;

		public string subHeader = string.Empty;

		public string text = string.Empty;

		public string secondText = string.Empty;

		/// <summary>
		/// Set for a text the info area does not show: it keeps the text it had.
		/// </summary>
		public bool isSkipped;

		public InfoData()
		{
		}

		public InfoData(string text)
		{
			this.text = text;
		}

		public InfoData(string header, string text)
		{
			this.header = header;
			this.text = text;
		}

		public InfoData(string header, string subHeader, string text, string secondText)
		{
			this.header = header;
			this.subHeader = subHeader;
			this.text = text;
			this.secondText = secondText;
		}
	}
}
