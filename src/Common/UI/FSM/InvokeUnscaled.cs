using System;

namespace Common.UI.FSM
{
	/// <summary>
	/// Calls the action the given unscaled seconds after its state begins, unless the state is
	/// left before.
	/// </summary>
	public class InvokeUnscaled : StateModifier
	{
		private readonly Action action;

		private readonly float delay;

		public InvokeUnscaled(Action action, float delay)
		{
			this.action = action;
			this.delay = delay;
		}

		public void ApplyModifier()
		{
			Invoker.InvokeUnscaled(action, delay);
		}

		public void RemoveModifier()
		{
			Invoker.CancelInvokeUnscaled(action);
		}

		public void RefreshModifier()
		{
		}
	}
}
