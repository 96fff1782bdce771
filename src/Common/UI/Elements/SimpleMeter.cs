namespace Common.UI.Elements
{
	/// <summary>
	/// A meter whose label text is given by its owner (OnFormatNumber), as the crafting progress
	/// bar shows its percentage.
	/// </summary>
	public class SimpleMeter : FramedMeter
	{
		public delegate string FormatNumber(float number);

		/// <summary>Turns the shown value into the label's text; without it the value is shown.</summary>
		public event FormatNumber OnFormatNumber;

		protected override void FormatLabelText()
		{
			if (OnFormatNumber != null)
				label.text = OnFormatNumber(currentValueInternal);
			else
				base.FormatLabelText();
		}
	}
}
