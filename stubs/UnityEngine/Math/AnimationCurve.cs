// Stand-in for UnityEngine.AnimationCurve, Keyframe and WrapMode (Unity engine): Hermite keyframe curves for the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WrapMode also has a Clamp member, equal to Once; this stub has no such member.
	/// </summary>
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8
	}

	[Serializable]
	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = 0f;
			m_OutTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve : IEquatable<AnimationCurve>
	{
		private List<Keyframe> m_Keys = new List<Keyframe>();
		/// <summary>
		/// Nothing in this stub sets either wrap-mode field, so Evaluate always clamps times
		/// outside the keys to the first or last key's value. Unity's AnimationCurve exposes
		/// preWrapMode and postWrapMode, so a curve there can be set to loop or ping-pong.
		/// </summary>
		private WrapMode m_PreWrapMode = WrapMode.ClampForever;
		private WrapMode m_PostWrapMode = WrapMode.ClampForever;

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			SetKeys(keys);
		}

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set { SetKeys(value); }
		}

		public Keyframe this[int index]
		{
			get { return m_Keys[index]; }
		}

		public int length { get { return m_Keys.Count; } }

		private void SetKeys(Keyframe[] keys)
		{
			m_Keys = new List<Keyframe>();
			if (keys == null)
			{
				return;
			}
			m_Keys.AddRange(keys);
			// Stable sort by time.
			List<KeyValuePair<int, Keyframe>> indexed = new List<KeyValuePair<int, Keyframe>>();
			for (int i = 0; i < m_Keys.Count; i++)
			{
				indexed.Add(new KeyValuePair<int, Keyframe>(i, m_Keys[i]));
			}
			indexed.Sort((a, b) =>
			{
				int c = a.Value.time.CompareTo(b.Value.time);
				return c != 0 ? c : a.Key.CompareTo(b.Key);
			});
			for (int i = 0; i < indexed.Count; i++)
			{
				m_Keys[i] = indexed[i].Value;
			}
		}

		private static float WrapTime(float time, float start, float end, WrapMode mode)
		{
			float length = end - start;
			if (length <= 0f)
			{
				return start;
			}
			if (mode == WrapMode.Loop)
			{
				return start + Mathf.Repeat(time - start, length);
			}
			if (mode == WrapMode.PingPong)
			{
				return start + Mathf.PingPong(time - start, length);
			}
			return Mathf.Clamp(time, start, end);
		}

		private static float Hermite(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k0.value;
			}
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1))
			{
				return k0.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * k0.value + b * m0 + c * m1 + d * k1.value;
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0)
			{
				return 0f;
			}
			if (count == 1)
			{
				return m_Keys[0].value;
			}
			float start = m_Keys[0].time;
			float end = m_Keys[count - 1].time;
			if (time < start)
			{
				time = WrapTime(time, start, end, m_PreWrapMode);
			}
			else if (time > end)
			{
				time = WrapTime(time, start, end, m_PostWrapMode);
			}
			if (time <= start)
			{
				return m_Keys[0].value;
			}
			if (time >= end)
			{
				return m_Keys[count - 1].value;
			}
			int lo = 0;
			int hi = count - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (m_Keys[mid].time <= time)
				{
					lo = mid;
				}
				else
				{
					hi = mid;
				}
			}
			return Hermite(m_Keys[lo], m_Keys[hi], time);
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public override bool Equals(object o) { return Equals(o as AnimationCurve); }

		public bool Equals(AnimationCurve other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (m_PreWrapMode != other.m_PreWrapMode || m_PostWrapMode != other.m_PostWrapMode || m_Keys.Count != other.m_Keys.Count)
			{
				return false;
			}
			for (int i = 0; i < m_Keys.Count; i++)
			{
				Keyframe a = m_Keys[i];
				Keyframe b = other.m_Keys[i];
				if (a.time != b.time || a.value != b.value || a.inTangent != b.inTangent || a.outTangent != b.outTangent)
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			int h = m_Keys.Count;
			for (int i = 0; i < m_Keys.Count; i++)
			{
				h = h * 31 + m_Keys[i].time.GetHashCode() ^ m_Keys[i].value.GetHashCode();
			}
			return h;
		}
	}
}
