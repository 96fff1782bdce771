using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Audio
{
	/// <summary>
	/// One channel of the sound manager: the sources playing on it, its mute, and its lowering
	/// (half volume while any behaviour asks for it). Sources come from the manager's pool and go
	/// back to it once they have stopped.
	/// </summary>
	[Serializable]
	public class SoundChannel
	{
		public const float LoweredVolume = 0.5f;

		public SoundChannelType soundChannelType;
		public List<AudioSource> sources = new List<AudioSource>();

		private bool muted;
		private List<MonoBehaviour> lowering = new List<MonoBehaviour>();

		public bool IsMuted
		{
			get { return muted; }
		}

		private float ChannelScale
		{
			get { return muted ? 0f : (lowering.Count > 0 ? LoweredVolume : 1f); }
		}

		/// <summary>
		/// Plays the clip at the position on a pooled (or new) source and returns the source. The
		/// stand-in engine plays at once, so the delay is not waited for.
		/// </summary>
		public AudioSource AddClip(AudioClip clip, Vector3 position, bool loop, float volume, float pitch, float pan, double delay)
		{
			TransferSourceToPool();
			SfxManager manager = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
			AudioSource source = manager.ExtractEmptySource();
			if (source == null)
			{
				GameObject go = new GameObject("AudioSource");
				go.transform.parent = manager.transform;
				source = go.AddComponent<AudioSource>();
				go.AddComponent<AudioSourceControl>().audioSource = source;
			}
			AudioSourceControl control = source.GetComponent<AudioSourceControl>();
			control.soundChannelType = soundChannelType;
			control.bgMusicType = SoundEffectType.None;
			control.followTransform = null;
			control.fullVolume = volume;
			source.name = clip != null ? clip.name : "AudioSource";
			source.transform.position = position;
			source.clip = clip;
			source.loop = loop;
			source.volume = volume * ChannelScale;
			source.pitch = pitch;
			source.pan = pan;
			source.Play();
			sources.Add(source);
			return source;
		}

		/// <summary>Hands every source that has stopped back to the manager's pool.</summary>
		public void TransferSourceToPool()
		{
			SfxManager manager = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
			for (int i = sources.Count - 1; i >= 0; i--)
			{
				AudioSource source = sources[i];
				if (source == null)
				{
					sources.RemoveAt(i);
				}
				else if (!source.isPlaying)
				{
					sources.RemoveAt(i);
					manager.ReturnSourceToPool(source);
				}
			}
		}

		public void SetChannelMute(bool value)
		{
			muted = value;
			ApplyScale();
		}

		/// <summary>The channel stays lowered while any behaviour that lowered it has not raised it.</summary>
		public void SetChannelVolumeLowered(bool value, MonoBehaviour behaviour)
		{
			if (value)
			{
				if (!lowering.Contains(behaviour))
				{
					lowering.Add(behaviour);
				}
			}
			else
			{
				lowering.Remove(behaviour);
			}
			ApplyScale();
		}

		private void ApplyScale()
		{
			foreach (AudioSource source in sources)
			{
				if (source != null)
				{
					AudioSourceControl control = source.GetComponent<AudioSourceControl>();
					source.volume = ChannelScale * (control != null ? control.fullVolume : 1f);
				}
			}
		}
	}
}
