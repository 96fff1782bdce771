/*
 * Elite movement buff that raises the speed modifier by a fifth.
 */
using System;

namespace Game.Buff
{
	public class EliteSpeed : EliteMovement
	{
		public EliteSpeed(params Single[] values)
			: base(values)
		{
			speedModifier = 1.2f;
		}
	}
}
