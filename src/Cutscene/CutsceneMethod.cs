using System;
using System.Collections.Generic;

namespace Cutscene
{
	/// <summary>
	/// The methods a cutscene step executes; each is handed the callback it calls when it is done.
	/// </summary>
	[Serializable]
	public class CutsceneMethod
	{
		private readonly List<Action<Action>> listeners = new List<Action<Action>>();

		/// <summary>The listeners that have not called back yet.</summary>
		public int Pending { get; private set; }

		public void Reset()
		{
			listeners.Clear();
		}

		public void AddListener(Action<Action> listener)
		{
			listeners.Add(listener);
		}

		/// <summary>Calls every listener, each with the callback that counts it done.</summary>
		public void Run()
		{
			Pending = listeners.Count;
			foreach (Action<Action> listener in listeners.ToArray())
			{
				listener(() => Pending--);
			}
		}
	}
}
