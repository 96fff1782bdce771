// Stand-in for UnityEngine.Time (Unity engine): simulated time that the engine stand-in's frame
// loop advances; scaled time follows timeScale, real time is the unscaled sum of the frames.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float fixedTime { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return unscaledTime; }
		}

		public static int frameCount { get; private set; }

		public static int renderedFrameCount
		{
			get { return frameCount; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static bool inFixedTimeStep;

		static float levelLoadTime;

		internal static void Advance(float delta)
		{
			frameCount++;
			unscaledDeltaTime = delta;
			unscaledTime += delta;
			deltaTime = delta * scale;
			time += deltaTime;
			fixedTime = time;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = levelLoadTime = 0f;
			frameCount = 0;
			scale = 1f;
		}
	}
}
