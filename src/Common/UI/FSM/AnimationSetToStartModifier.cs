using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Holds an animation's clip at its first frame while its state holds.
	/// </summary>
	public class AnimationSetToStartModifier : StateModifier
	{
		private readonly Animation animation;

		private readonly string clip;

		public AnimationSetToStartModifier(Animation animation, string clip)
		{
			this.animation = animation;
			this.clip = clip;
		}

		public void ApplyModifier()
		{
			SetTime(animation, clip, false);
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
			ApplyModifier();
		}

		/// <summary>Stops the animation and puts the clip at its start or end (missing art: none).</summary>
		public static void SetTime(Animation animation, string clip, bool end)
		{
			AnimationState state = animation[clip];
			animation.Stop();
			if (state != null)
				state.time = end ? state.length : 0f;
		}
	}
}
