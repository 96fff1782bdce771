using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Plays an animation's clip when its state begins.
	/// </summary>
	public class AnimationPlayModifier : StateModifier
	{
		private readonly Animation animation;

		private readonly string clip;

		public AnimationPlayModifier(Animation animation, string clip)
		{
			this.animation = animation;
			this.clip = clip;
		}

		public void ApplyModifier()
		{
			animation.Play(clip);
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
		}
	}
}
