namespace Common.UI.Elements
{
	/// <summary>
	/// A label whose letters pop in one after another: Progress 0 shows none popped, 1 all of
	/// them; the overlays drive it over their intro and outro.
	/// </summary>
	public class UILabelWithPopupFX : UILabel
	{
		private float progress = 1f;

		public float Progress
		{
			get { return progress; }
			set { progress = UnityEngine.Mathf.Clamp01(value); }
		}
	}
}
