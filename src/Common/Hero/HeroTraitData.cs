using System;

namespace Common.Hero
{
	/// <summary>
	/// A hero's trait as the server keeps it: which trait, and whether the hero has unlocked it.
	/// </summary>
	[Serializable]
	public class HeroTraitData
	{
		public int id;
		public bool unlocked;
	}
}
