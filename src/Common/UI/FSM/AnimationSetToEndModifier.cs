using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Holds an animation's clip at its last frame while its state holds.
	/// </summary>
	public class AnimationSetToEndModifier : StateModifier
	{
		private readonly Animation animation;

		private readonly string clip;

		public AnimationSetToEndModifier(Animation animation, string clip)
		{
			this.animation = animation;
			this.clip = clip;
		}

		public void ApplyModifier()
		{
			AnimationSetToStartModifier.SetTime(animation, clip, true);
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
			ApplyModifier();
		}
	}
}
