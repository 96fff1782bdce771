using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// The flames of a MoltenStrikes proc: values[0] fire damage spread over values[1] seconds.
	/// </summary>
	public class MoltenStrikesFlame : DamageOverTime
	{
		public MoltenStrikesFlame(params float[] values) : base(null, null, values)
		{
			damageType = DamageType.FIRE;
		}
	}
}
