using System;

namespace Common.UI.FSM
{
	/// <summary>
	/// Calls the action when its state begins.
	/// </summary>
	public class InstantInvoke : StateModifier
	{
		private readonly Action action;

		public InstantInvoke(Action action)
		{
			this.action = action;
		}

		public void ApplyModifier()
		{
			action();
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
		}
	}
}
