namespace Common.UI.Elements
{
	/// <summary>
	/// A meter drawn in several layers (a workshop's experience bar): its fills show the value out
	/// of the maximum.
	/// </summary>
	public class MultipleLayerMeter : FramedMeter
	{
	}
}
