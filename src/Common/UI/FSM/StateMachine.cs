using System;
using System.Collections.Generic;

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

		/// <summary>Sets the state's modifiers; a state added again takes the new ones.</summary>
		public void AddStates(Enum state, StateModifier[] modifiers)
		{
			states[state] = modifiers;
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
