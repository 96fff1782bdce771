using System;

namespace Game.Core.Attacks
{
	/// <summary>
	/// A heavy melee swing: its data gives it more damage and pushback than a plain swing, and a
	/// boss hit while swinging it is staggered (BlacksmithBoss.OnTakeDamage).
	/// </summary>
	[Serializable]
	public class PowerMeleeAttack : MeleeAttack
	{
	}
}
