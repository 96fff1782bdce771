using Common.EventManagement;
using UnityEngine;

namespace Game.Core
{
	/// <summary>
	/// An attack clip has begun on a character's model: the clip and the attack speed multiplier it
	/// plays at.
	/// </summary>
	public class AttackAnimationStartedEvent : GameEvent
	{
		public AnimationClip clip;
		public float speedMultiplier;
		public CharController character;

		public AttackAnimationStartedEvent(AnimationClip clip, float speedMultiplier, CharController character)
		{
			this.clip = clip;
			this.speedMultiplier = speedMultiplier;
			this.character = character;
		}
	}
}
