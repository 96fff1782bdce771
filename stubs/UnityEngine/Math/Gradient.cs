// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (Unity engine): color gradients evaluated by linear blending between keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// Nothing in this stub replaces the default keys set by the constructor, so Evaluate
		/// always returns opaque white. Unity's Gradient lets colorKeys, alphaKeys and SetKeys
		/// change them.
		/// </summary>
		private GradientColorKey[] m_ColorKeys;
		private GradientAlphaKey[] m_AlphaKeys;

		public Gradient()
		{
			m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
			m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		}

		public Color Evaluate(float time)
		{
			Color result = Color.white;
			int n = m_ColorKeys.Length;
			if (n > 0)
			{
				if (time <= m_ColorKeys[0].time)
				{
					result = m_ColorKeys[0].color;
				}
				else if (time >= m_ColorKeys[n - 1].time)
				{
					result = m_ColorKeys[n - 1].color;
				}
				else
				{
					for (int i = 1; i < n; i++)
					{
						if (time <= m_ColorKeys[i].time)
						{
							GradientColorKey k0 = m_ColorKeys[i - 1];
							GradientColorKey k1 = m_ColorKeys[i];
							float span = k1.time - k0.time;
							float t = span > 0f ? (time - k0.time) / span : 1f;
							result = Color.LerpUnclamped(k0.color, k1.color, t);
							break;
						}
					}
				}
			}
			float alpha = 1f;
			int m = m_AlphaKeys.Length;
			if (m > 0)
			{
				if (time <= m_AlphaKeys[0].time)
				{
					alpha = m_AlphaKeys[0].alpha;
				}
				else if (time >= m_AlphaKeys[m - 1].time)
				{
					alpha = m_AlphaKeys[m - 1].alpha;
				}
				else
				{
					for (int i = 1; i < m; i++)
					{
						if (time <= m_AlphaKeys[i].time)
						{
							GradientAlphaKey k0 = m_AlphaKeys[i - 1];
							GradientAlphaKey k1 = m_AlphaKeys[i];
							float span = k1.time - k0.time;
							float t = span > 0f ? (time - k0.time) / span : 1f;
							alpha = k0.alpha + (k1.alpha - k0.alpha) * t;
							break;
						}
					}
				}
			}
			result.a = alpha;
			return result;
		}
	}
}
