using System;

namespace Game.Gameplay
{
	/// <summary>
	/// One object of the level and the state a trigger puts it into.
	/// </summary>
	[Serializable]
	public class BehaviourMapping
	{
		public BehaviourStateObject obj;

		public BehaviourState state;
	}
}
