using UnityEngine;
using Common.ObjectManager;

namespace Game.Audio
{
	/// <summary>
	/// Plays an ambient sound now and then: after each one it waits a random time between
	/// nextMinSecs and nextMaxSecs.
	/// </summary>
	public class AmbientOneShots : MonoBehaviour
	{
		public SoundEffectType soundEffectType;
		public float nextMinSecs = 5f;
		public float nextMaxSecs = 15f;

		private float nextTime;

		void Start()
		{
			nextTime = Time.time + Random.Range(nextMinSecs, nextMaxSecs);
		}

		void Update()
		{
			if (Time.time >= nextTime)
			{
				ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(soundEffectType, transform.position, SoundChannelType.Ambient);
				nextTime = Time.time + Random.Range(nextMinSecs, nextMaxSecs);
			}
		}
	}
}
