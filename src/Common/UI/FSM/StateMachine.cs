using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.UI.FSM
{
	/// <summary>
	/// A UI's states, each with the modifiers it puts on the UI: changing state removes the old
	/// state's modifiers and applies the new one's; changing to the current state refreshes them.
	/// </summary>
	public class StateMachine
	{
		private readonly Dictionary<Enum, StateModifier[]> states = new Dictionary<Enum, StateModifier[]>();

		private Enum current;

		/// <summary>Adds modifiers to the state's; a state added again keeps the ones it had.</summary>
		public void AddStates(Enum state, params StateModifier[] modifiers)
		{
			StateModifier[] existing;
			states[state] = states.TryGetValue(state, out existing) ? existing.Concat(modifiers).ToArray() : modifiers;
		}

		/// <summary>The state last changed to; null before the first change.</summary>
		public Enum GetCurrentState()
		{
			return current;
		}

		public void ChangeState(Enum state)
		{
			StateModifier[] modifiers;
			if (current != null && current.Equals(state))
			{
				if (states.TryGetValue(state, out modifiers))
				{
					foreach (StateModifier modifier in modifiers)
						modifier.RefreshModifier();
				}
				return;
			}
			if (current != null && states.TryGetValue(current, out modifiers))
			{
				foreach (StateModifier modifier in modifiers)
					modifier.RemoveModifier();
			}
			current = state;
			if (states.TryGetValue(state, out modifiers))
			{
				foreach (StateModifier modifier in modifiers)
					modifier.ApplyModifier();
			}
		}
	}
}
