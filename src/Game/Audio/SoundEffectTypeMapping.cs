using System;
using UnityEngine;

namespace Game.Audio
{
	/// <summary>
	/// The clips of one sound effect type, with its volume and how far random pitch may stray.
	/// </summary>
	[Serializable]
	public class SoundEffectTypeMapping
	{
		public SoundEffectType type;
		public AudioClip[] clips = new AudioClip[0];
		public float volume = 1f;
		public float pitchScale = 1f;

		/// <summary>Null when there are no clips.</summary>
		public AudioClip GetRandomClip()
		{
			if (clips.Length == 0)
			{
				return null;
			}
			return clips[UnityEngine.Random.Range(0, clips.Length)];
		}
	}
}
