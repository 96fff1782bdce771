using System;
using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Sets an object active (or not) when its state begins, if the condition holds then.
	/// </summary>
	public class ConditionalGameObjectModifier : StateModifier
	{
		private readonly GameObject target;

		private readonly Func<bool> condition;

		private readonly bool active;

		public ConditionalGameObjectModifier(GameObject target, Func<bool> condition, bool active)
		{
			this.target = target;
			this.condition = condition;
			this.active = active;
		}

		public void ApplyModifier()
		{
			if (condition())
			{
				target.SetActive(active);
			}
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
			ApplyModifier();
		}
	}
}
