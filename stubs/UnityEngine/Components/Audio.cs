// Stand-in for Unity's audio components (Unity engine): they keep what is set on them; nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }

		public int samples { get; set; }

		public int frequency { get; set; } = 44100;

		public AudioClip()
		{
		}
	}

	/// <summary>Play sets isPlaying and Stop clears it; a clip never ends by itself.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public float volume = 1f;

		public float pitch = 1f;

		public float pan;

		public bool loop;

		public float time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}
	}
}
