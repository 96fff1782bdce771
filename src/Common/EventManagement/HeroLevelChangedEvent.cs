using System.Collections.Generic;
using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// The active hero reached a new level; oldAttributes are the attributes it had before.
	/// </summary>
	public class HeroLevelChangedEvent : GameEvent
	{
		public readonly List<ItemEffect> oldAttributes;

		private readonly int newLevel;

		public HeroLevelChangedEvent(int newLevel, List<ItemEffect> oldAttributes)
		{
			this.newLevel = newLevel;
			this.oldAttributes = oldAttributes;
		}

		public int GetNewLevel()
		{
			return newLevel;
		}
	}
}
