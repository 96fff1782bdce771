using System;
using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Sets an object active or not the given unscaled seconds after its state begins; leaving
	/// the state before cancels it.
	/// </summary>
	public class DelayedGameObjectModifier : StateModifier
	{
		private readonly Action set;

		private readonly float delay;

		public DelayedGameObjectModifier(GameObject target, bool active, float delay)
		{
			set = () => target.SetActive(active);
			this.delay = delay;
		}

		public void ApplyModifier()
		{
			Invoker.InvokeUnscaled(set, delay);
		}

		public void RemoveModifier()
		{
			Invoker.CancelInvokeUnscaled(set);
		}

		public void RefreshModifier()
		{
		}
	}
}
