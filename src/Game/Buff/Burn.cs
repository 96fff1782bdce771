using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// Fire damage over time: values[0] damage spread over values[1] seconds.
	/// </summary>
	public class Burn : DamageOverTime
	{
		public Burn(params float[] values) : base(null, null, values)
		{
			damageType = DamageType.FIRE;
		}
	}
}
