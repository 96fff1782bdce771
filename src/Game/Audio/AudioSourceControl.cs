using UnityEngine;

namespace Game.Audio
{
	/// <summary>
	/// Sits beside a managed AudioSource: its channel, the music track it plays, the transform it
	/// follows, and its fades. A fade moves the volume to its target over fadeSecs; a fade out may
	/// stop the source when done.
	/// </summary>
	public class AudioSourceControl : MonoBehaviour
	{
		public AudioSource audioSource;
		public SoundChannelType soundChannelType;
		public SoundEffectType bgMusicType = SoundEffectType.None;
		public Transform followTransform;
		public float fadeSecs = 1f;

		/// <summary>The volume the source plays at when not faded.</summary>
		public float fullVolume = 1f;

		public bool lowPassEnabled;
		public float lowPassCutoff;
		public float lowPassResonance;

		private float fadeTarget = -1f;
		private float fadeSpeed;
		private bool stopAfterFade;

		/// <summary>Fades up to the full volume, from silence when fromZero.</summary>
		public void FadeIn(bool fromZero)
		{
			if (fromZero)
			{
				audioSource.volume = 0f;
			}
			StartFade(fullVolume, false);
		}

		public void FadeOut(bool stopAfter)
		{
			StartFade(0f, stopAfter);
		}

		public bool IsFadingOut()
		{
			return fadeTarget == 0f;
		}

		private void StartFade(float target, bool stopAfter)
		{
			fadeTarget = target;
			stopAfterFade = stopAfter;
			fadeSpeed = fadeSecs > 0f ? Mathf.Max(fullVolume, 0.0001f) / fadeSecs : float.PositiveInfinity;
		}

		public void EnableLowPassFilter(float freq, float resQ)
		{
			lowPassEnabled = true;
			lowPassCutoff = freq;
			lowPassResonance = resQ;
		}

		public void DisableLowPassFilter()
		{
			lowPassEnabled = false;
		}

		private void Update()
		{
			if (followTransform != null)
			{
				transform.position = followTransform.position;
			}
			if (fadeTarget >= 0f)
			{
				audioSource.volume = Mathf.MoveTowards(audioSource.volume, fadeTarget, fadeSpeed * Time.deltaTime);
				if (audioSource.volume == fadeTarget)
				{
					bool stop = fadeTarget == 0f && stopAfterFade;
					fadeTarget = -1f;
					if (stop)
					{
						Common.ObjectManager.ObjectManagerHub.Instance.SFXM.StopManagedSound(audioSource);
					}
				}
			}
		}
	}
}
