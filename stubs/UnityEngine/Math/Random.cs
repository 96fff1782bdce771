// Stand-in for UnityEngine.Random (Unity engine): seedable static random numbers (System.Random inside) for the game's scripts.
using System;

namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Calls from any thread are serialized by this lock, while Unity's Random throws when it
		/// is called off the main thread.
		/// </summary>
		private static readonly object s_Lock = new object();
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			lock (s_Lock)
			{
				s_Seed = seed;
				s_Rng = new System.Random(seed);
			}
		}

		private static double NextDouble()
		{
			lock (s_Lock)
			{
				return s_Rng.NextDouble();
			}
		}

		private static long NextInt64(long maxExclusive)
		{
			lock (s_Lock)
			{
				return s_Rng.NextInt64(maxExclusive);
			}
		}

		private static float Next01()
		{
			return (float)NextDouble();
		}

		public static float value { get { return Next01(); } }

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * Next01();
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + NextInt64((long)maxExclusive - minInclusive));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - NextInt64((long)minInclusive - maxExclusive));
			}
			return minInclusive;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = Next01() * 2f * Mathf.PI;
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				return onUnitSphere * (float)Math.Pow(Next01(), 1.0 / 3.0);
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Next01() * 2f * Mathf.PI;
				float r = (float)Math.Sqrt(Next01());
				return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
			}
		}
	}
}
