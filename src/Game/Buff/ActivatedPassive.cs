using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// A passive that switches on while IsTriggered holds and off when it stops holding (and when
	/// the passive ends). values[0] is the duration.
	/// </summary>
	public abstract class ActivatedPassive : Passive
	{
		private bool activated;

		public ActivatedPassive(string resource, params float[] values) : base(resource)
		{
			duration = values[0];
		}

		protected abstract bool IsTriggered(CharController owner);

		protected abstract void OnActivated(CharController owner);

		protected abstract void OnDeactivated(CharController owner);

		public override void OnTick(CharController owner)
		{
			bool triggered = IsTriggered(owner);
			if (triggered && !activated)
			{
				activated = true;
				ActivateEffect(true);
				OnActivated(owner);
			}
			else if (!triggered && activated)
			{
				activated = false;
				DeactivateEffect();
				OnDeactivated(owner);
			}
		}

		public override void OnExit(CharController owner)
		{
			if (activated)
			{
				activated = false;
				OnDeactivated(owner);
			}
		}
	}
}
