/*
 * A state modifier that, each time ApplyModifier runs, passes its sound type and delay to the SFX
 * manager's PlayRandomLibrarySound on the UI channel; the remove and refresh hooks are empty, so
 * this code never stops a sound it started.
 */
using Common.ObjectManager;
using Game.Audio;
using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Plays a UI sound when its state begins.
	/// </summary>
	public class PlayUISound : StateModifier
	{
		private readonly SoundEffectType sound;

		private readonly float delay;

		public PlayUISound(SoundEffectType sound, float delay)
		{
			this.sound = sound;
			this.delay = delay;
		}

		public void ApplyModifier()
		{
			ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(sound, Vector3.zero, SoundChannelType.UI, false, 1f, 0f, delay, 1f);
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
		}
	}
}
