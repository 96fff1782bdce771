/*
 * Abstract elite buff that scales movement speed by speedModifier on apply and by its reciprocal
 * on exit. Subclasses must set speedModifier, since otherwise it stays at zero.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public abstract class EliteMovement : EliteBuff
	{
		protected float speedModifier;

		public EliteMovement (params float[] args) : base (args)
		{
		}

		public override void OnApply (CharController cc)
		{
			cc.ModifyMovementSpeed (speedModifier);
		}

		public override void OnExit(CharController cc)
		{
			cc.ModifyMovementSpeed (1f / speedModifier);
		}
	}
}
