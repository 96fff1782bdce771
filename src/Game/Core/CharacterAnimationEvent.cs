using Common.EventManagement;

namespace Game.Core
{
	/// <summary>
	/// An Animator clip event of a character's model (a step, the moment an attack hits...), as its
	/// AnimationListener raises it.
	/// </summary>
	public class CharacterAnimationEvent : GameEvent
	{
		public CharacterAnimationEventType type;
		public CharController character;
		/// <summary>The clip event's int argument (the audio clip's index for PlayAudioClip).</summary>
		public int param;

		public CharacterAnimationEvent(CharacterAnimationEventType type, CharController character, int param)
		{
			this.type = type;
			this.character = character;
			this.param = param;
		}
	}
}
