/*
 * Elite movement buff that halves the holder's speed modifier.
 */
namespace Game.Buff
{
	public class EliteSlow : EliteMovement
	{
		public EliteSlow(params float[] values) : base(values)
		{
			speedModifier = 0.5f;
		}
	}
}
