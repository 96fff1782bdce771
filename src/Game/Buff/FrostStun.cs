/*
 * Stun variant that shows a different particle effect.
 */
using System;

namespace Game.Buff
{
	public class FrostStun : Stun
	{
		public FrostStun(params Single[] values) : base("FrostStun", values)
		{
			particlesName = "MagicLightningBuff";
		}
	}
}
