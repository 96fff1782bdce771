// Stand-in for UnityEngine.Plane (Unity engine): real plane math (normal, distance) for the game's scripts.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return string.Format(c, "(normal:({0}, {1}, {2}), distance:{3})", m_Normal.x.ToString("F1", c), m_Normal.y.ToString("F1", c), m_Normal.z.ToString("F1", c), m_Distance.ToString("F1", c));
		}
	}
}
