using System.Collections.Generic;
using UnityEngine;
using Common.ObjectManager;

namespace Game.Audio
{
	/// <summary>
	/// The sounds an object plays: its triggers, each a library sound on a channel. Autoplay
	/// triggers start when the object starts; the others play when asked (PlayManualSounds,
	/// PlaySoundsInPosition). Looping sounds run until StopPlayingSounds or the object goes.
	/// </summary>
	public class SoundTriggers : MonoBehaviour
	{
		[System.Serializable]
		public class SoundTriggerDef
		{
			public SoundEffectType soundEffectType;
			public SoundChannelType soundChannelType;
			public bool loop;
			public bool autoplay;
			/// <summary>Seconds a looping sound takes to fade when stopped.</summary>
			public float fadeOutSecs;
		}

		/// <summary>While set, the sounds keep their delay when time runs slowed.</summary>
		public static bool delayOnReducedTimeScale = true;

		public SoundTriggerDef[] triggers = new SoundTriggerDef[0];

		private readonly List<AudioSource> playing = new List<AudioSource>();

		void Start()
		{
			foreach (SoundTriggerDef def in triggers)
			{
				if (def.autoplay)
				{
					Play(def, transform.position);
				}
			}
		}

		/// <summary>Plays the triggers that do not autoplay, at the position.</summary>
		public void PlayManualSounds(Vector3 position)
		{
			foreach (SoundTriggerDef def in triggers)
			{
				if (!def.autoplay)
				{
					Play(def, position);
				}
			}
		}

		/// <summary>Plays the triggers that do not autoplay, at the object's position.</summary>
		public void PlaySoundsInPosition()
		{
			PlayManualSounds(transform.position);
		}

		public void StopPlayingSounds()
		{
			foreach (AudioSource source in playing)
			{
				if (source != null)
				{
					ObjectManagerHub.Instance.SFXM.StopManagedSound(source);
				}
			}
			playing.Clear();
		}

		void OnDestroy()
		{
			StopPlayingSounds();
		}

		private void Play(SoundTriggerDef def, Vector3 position)
		{
			AudioSource source = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(def.soundEffectType, position, def.soundChannelType, def.loop);
			if (def.loop && source != null)
			{
				playing.Add(source);
			}
		}
	}
}
