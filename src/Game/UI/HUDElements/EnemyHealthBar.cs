using Common.UI.Elements;

namespace Game.UI.HUDElements
{
	/// <summary>
	/// A HUD bar with a value out of maxValue (the combo multiplier's progress bar uses it).
	/// </summary>
	public class EnemyHealthBar : FramedMeter
	{
	}
}
