// Stand-in for Unity's particle systems (Unity engine): they keep what is set on them and whether they were played or stopped; no particle is simulated or drawn.
namespace UnityEngine
{
	/// <summary>Play sets isPlaying and Stop clears it; a system never ends by itself.</summary>
	public class ParticleSystem : Component
	{
		bool playing;

		public float time;

		public float duration = 5f;

		public float startSize = 1f;

		public Color startColor = Color.white;

		public float emissionRate = 10f;

		public bool enableEmission = true;

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren && owner != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.playing = true;
			}
		}

		public void Clear(bool withChildren = true)
		{
		}

		/// <summary>Sets the time; the system is left paused, as in Unity.</summary>
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.time = restart ? t : ps.time + t;
				ps.playing = false;
			}
		}

		public void Emit(int count)
		{
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps.playing)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
