namespace IconRendering
{
	/// <summary>
	/// The setup of the icon renderer; the quality settings switch its downsampling
	/// anti-aliasing.
	/// </summary>
	public class IconRenderSetupController
	{
		public static bool UseDownsamplingAA;
	}
}
