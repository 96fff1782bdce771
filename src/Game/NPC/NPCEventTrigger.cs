using System;

namespace Game.NPC
{
	/// <summary>
	/// A point in a boss fight, set in the inspector: its param is the boss's health fraction at
	/// which the next wave starts (a divider on the boss health bar).
	/// </summary>
	[Serializable]
	public class NPCEventTrigger
	{
		public float param;
	}
}
